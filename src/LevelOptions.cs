/*
 * Applies per-scene settings once, on the first LateUpdate. It starts the default music unless
 * that track is already playing, sets GameManager.cantToggleFollow, adds additionalOffset to the
 * CameraFollow offset, points the camera at specialTarget, and with forceFollow makes a character
 * call FollowMe. The camera lock, zoom, coop zoom, death-mode and music-fade fields are not read
 * in this class.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelOptions : MonoBehaviour
{

    [Header("Camera")]
    public bool lockedX;
    public bool lockedY;
    public Vector2 lockedPosition;
    public int zoomout;
    public Transform specialTarget;
    public Vector3 additionalOffset;
    public bool disableCoopZooming;
    [Header("Following")]
    public bool forceFollow;
    public bool cantToggleFollow;
    [Header("Death Modes")]
    public bool dyingRestartsScene;
    public bool anyDeadRestartsScene;
    public bool dyingRespawnsAllCharacters;
    [Header("Music Options")]
    public string defaultMusic;
    public bool dontFadeOutMusicOnDeath;

    bool started = false;
    void Start()
    {
        
    }

    void LateUpdate()
    {
        if (!started)
        {
            // The Industrial Theme is chosen by the number of collected animals: 20 or more plays
            // TheLab3, 10 to 19 plays TheLab2, and fewer plays Industrial Theme. For example, 12
            // animals plays TheLab2. In MainMenu the name is used as it stands.
            if (defaultMusic != "")
            {
                if (defaultMusic == "Industrial Theme")
                {
                    if (SceneManager.GetActiveScene().name != "MainMenu")
                    {
                        if (GameManager.collectedAnimals.Count >= 20)
                        {
                            FindObjectOfType<Music>().PlayIfNotPlaying("TheLab3");
                        }
                        else if (GameManager.collectedAnimals.Count >= 10)
                        {
                            FindObjectOfType<Music>().PlayIfNotPlaying("TheLab2");
                        }
                        else
                        {
                            FindObjectOfType<Music>().PlayIfNotPlaying("Industrial Theme");
                        }
                    }
                    else
                    {
                        FindObjectOfType<Music>().PlayIfNotPlaying(defaultMusic);
                    }
                }
                else
                {
                    FindObjectOfType<Music>().PlayIfNotPlaying(defaultMusic);
                }
            }

            // Only ever sets the flag; a false value leaves GameManager's current setting
            // unchanged.
            if (cantToggleFollow)
            {
                GameManager.GetInstance().cantToggleFollow = true;
            }
            if (FindObjectOfType<CameraFollow>() != null)
            {
                // The offset is added, not assigned, so it stacks on CameraFollow's current
                // offset; the started flag keeps it from being added twice.
                FindObjectOfType<CameraFollow>().offset += additionalOffset;
            }
            if (specialTarget != null)
            {
                // Switches the camera to follow specialTarget and jumps straight to it.
                FindObjectOfType<CameraFollow>().StartFollowingNonPlayerTarget(specialTarget);
                FindObjectOfType<CameraFollow>().JumpToNonPlayerTarget();
            }
            if (forceFollow)
            {
                // Both modes are checked separately. In singleplayer the current character calls
                // FollowMe(false), and the ?. skips this when there is none; in two-player coop
                // the character comes from GameManager.PickTarget.
                if (GameManager.singleplayer)
                {
                    FindObjectOfType<GameManager>().currentCharacterGO?.GetComponent<PlayerMovement>().FollowMe(false);
                }
                if (GameManager.twoplayercoop)
                {
                    GameManager.PickTarget().GetComponent<PlayerMovement>().FollowMe(false);
                }

            }

            started = true;
        }
    }
}
