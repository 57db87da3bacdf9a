/*
 * Pages through four prop descriptions with left and right buttons, showing the matching sprite
 * and text for index 0 to 3. Each arrow is hidden when its end is reached, and closing destroys
 * the panel.
 */
using UnityEngine;
using UnityEngine.UI;
public class PropDescribeBtn : MonoBehaviour
{
    [SerializeField]
    private Sprite[] m_PropSp;
    public Image m_Image;
    public Text m_DescribeTxt;
    public GameObject leftBtn;
    public GameObject rightBtn;
    private int index;
    /// <summary>
    /// The order is colour change, shield, double score, then bomb. m_PropSp must follow the same
    /// order.
    /// </summary>
    private string[] strs = { "接取后可以将你变为彩色。彩色状态下的你可以通过任意颜色的像素环。", "接取后在你身上形成保护盾，可以保护你免受一次碰撞伤害。", "接取后获得双倍分数增益效果，接下来得到的分数翻倍。", "远离炸弹！它将在倒计时三秒后爆炸，一旦触碰会提前引爆。" };
    [SerializeField]
    private AudioController ac;
    void Start()
    {
        rightBtn.SetActive(true);
        ChangeDescribe(index);
    }
    private void ChangeDescribe(int m_Index)
    {
        m_Image.sprite = m_PropSp[m_Index];
        m_DescribeTxt.text = strs[m_Index];
    }
    public void OnBtnRight()
    {
        ac.PlaySound(9);
        // The index stops at 3. The right arrow hides on reaching it, and the left arrow is shown
        // again.
        if (index < 3)
        {
            index++;
            if (index == 3)
            {
                rightBtn.SetActive(false);
            }
        }
        if (!leftBtn.activeInHierarchy)
        {
            leftBtn.SetActive(true);
        }
        ChangeDescribe(index);
    }

    public void OnBtnLeft()
    {
        ac.PlaySound(9);
        if (index > 0)
        {
            index--;
            if (index == 0)
            {
                leftBtn.SetActive(false);
            }
        }
        if (!rightBtn.activeInHierarchy)
        {
            rightBtn.SetActive(true);
        }
        ChangeDescribe(index);
    }

    public void CloseThisPnl()
    {
        ac.PlaySound(9);
        Destroy(gameObject);
    }
}
