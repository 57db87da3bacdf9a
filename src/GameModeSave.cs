using UnityEngine;

public enum GameMode
{
    CHALLENGE,//挑战
    TIME,//限时
    PROP,//道具
    Teach
}

public class GameModeSave : MonoBehaviour
{
    public GameMode nowGameMode;
    // Start is called before the first frame update
    void Start()
    {
        // Survives scene loads so the chosen mode carries into the next scene.
        DontDestroyOnLoad(gameObject);
    }
}
