using UnityEngine;

public class RewardProp : MonoBehaviour
{
    private GameController gc;

    private Animator ani;

    // Start is called before the first frame update
    void Start()
    {
        gc = GameObject.Find("GameController").GetComponent<GameController>();
        ani = transform.GetChild(0).GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerStay2D(Collider2D c)
    {
        if(c.tag == "Player")
        {
            ani.SetTrigger("Ding");
            // The sprite and collider go at once so it can't be collected twice. The object lives
            // 0.8s more for the child's "Ding" animation.
            GetComponent<SpriteRenderer>().enabled = false;
            Destroy(GetComponent<Collider2D>());
            gc.GetRewardProp();
            Destroy(gameObject, 0.8f);
        }
    }
}
