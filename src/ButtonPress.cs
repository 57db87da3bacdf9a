/*
 * Turns the label red while the pointer is held down on this element and back to black on release.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class ButtonPress : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField]
    private Text m_Text;
    public void OnPointerDown(PointerEventData eventData)
    {
        m_Text.color = Color.red;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        m_Text.color = Color.black;
    }
}
