/*
 * Swaps the image for a random different sprite on each click. It plays clip 0 when the new sprite
 * is the one at index 5, and otherwise stops clip 0 and plays clip 1.
 */
using UnityEngine;
using UnityEngine.UI;
public class PlayerImgBtn : MonoBehaviour
{
    [SerializeField]
    private Sprite[] images;
    private Image m_Image;
    [SerializeField]
    private AudioController ac;
    void Start()
    {
        m_Image = GetComponent<Image>();
    }

    public void RandomImage()
    {
        Sprite before = m_Image.sprite;
        Sprite after;
        // Rerolls until the sprite differs from the current one, so images needs at least two
        // distinct sprites.
        do
        {
            after = images[Random.Range(0, images.Length)];
        } while (after == before);
        m_Image.sprite = after;
        if (after == images[5])
        {
            ac.PlaySound(0);
        }
        else
        {
            ac.StopAudioSound(0);
            ac.PlaySound(1);
        }
    }
}
