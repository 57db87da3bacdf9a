/*
 * Plays and stops sound effects by index into an inspector-filled array of audio sources. GameOver
 * and GameContinue set and clear a flag that mutes some clips while a run is over.
 */
using UnityEngine;

public class AudioController : MonoBehaviour
{
    [SerializeField]
    private AudioSource[] audioSources;
    private bool gameOver;

    public void PlaySound(int clipNum)
    {
        // After game over, clips 0, 1 and 2 are skipped without playing, while other indexes still
        // play.
        if (gameOver)
        {
            if (clipNum == 0 || clipNum == 1 || clipNum == 2)
            {
                return;
            }
        }
        audioSources[clipNum].Play();
    }

    public void StopAudioSound(int clipNum)
    {
        if ((gameOver && clipNum == 0) || clipNum == 1 || clipNum == 2) return;
        audioSources[clipNum].Stop();
    }

    public AudioSource GetAudioSource(int num)
    {
        return audioSources[num];
    }

    public void GameOver()
    {
        gameOver = true;
    }

    public void GameContinue()
    {
        gameOver = false;
    }
}
