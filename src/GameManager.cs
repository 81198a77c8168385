using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps the saved progress in static lists that outlive a scene, and hands the scripts the scene's
/// characters, canvas and shared effects.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static List<string> events = new List<string>();
    public static List<string> buttons = new List<string>();
    public static List<string> rings = new List<string>();
    public static List<string> fruits = new List<string>();
    public static List<string> quests = new List<string>();
    public static List<int> collectedAnimals = new List<int>();

    public static bool singleplayer = true;
    public static bool twoplayercoop;
    public static bool controller;
    public static bool nightLevel;
    public static bool backathangout;
    public static int heartsUnlocked = 1;
    public static string currentSceneName;
    public static string lastCharacter;

    public bool talkFrozen;
    public bool cantToggleFollow;
    public GameObject currentCharacterGO;
    public GameObject collectAnimalTextPrefab;
    public GameObject collectibleAnimalShine;
    public Material flashMaterial;

    void Awake()
    {
        currentSceneName = SceneManager.GetActiveScene().name;
    }

    /// <summary>
    /// The saved quests show in the new scene, and a connected gamepad means controller prompts.
    /// </summary>
    void Start()
    {
        controller = Gamepad.current != null;
        UpdateQuestTexts();
    }

    public static void AddEvent(string e)
    {
        if (!events.Contains(e))
        {
            events.Add(e);
        }
    }

    public static void CollectedAnimal(int id)
    {
        collectedAnimals.Add(id);
    }

    public static void CollectedRing(string id)
    {
        rings.Add(id);
    }

    public static void StartedQuest(string quest)
    {
        quests.Add(quest);
        UpdateQuestTexts();
    }

    public static void CompletedQuest(string quest)
    {
        quests.Remove(quest);
        UpdateQuestTexts();
    }

    static void UpdateQuestTexts()
    {
        foreach (QuestUpdater questUpdater in FindObjectsOfType<QuestUpdater>())
        {
            questUpdater.UpdateQuests();
        }
    }

    public static GameManager GetInstance()
    {
        return FindObjectOfType<GameManager>();
    }

    public static GameObject GetCanvas()
    {
        return GameObject.Find("Canvas");
    }

    public static GameObject GetRick()
    {
        return GameObject.Find("Rick");
    }

    public static GameObject GetErn()
    {
        return GameObject.Find("Ern");
    }

    public static List<GameObject> GetAllCharacters()
    {
        return new List<GameObject>(GameObject.FindGameObjectsWithTag("character"));
    }

    /// <summary>
    /// A random living character, or null when every character is dead.
    /// </summary>
    public static GameObject PickTarget()
    {
        List<GameObject> alive = GetAllCharacters().FindAll(c => !c.GetComponent<PlayerMovement>().dead);
        if (alive.Count == 0)
        {
            return null;
        }
        return alive[Random.Range(0, alive.Count)];
    }

    /// <summary>
    /// The sprite is drawn with the white flash material for time seconds, then with its own again.
    /// </summary>
    public static void FlashWhite(SpriteRenderer renderer, float time)
    {
        GameManager instance = GetInstance();
        instance.StartCoroutine(instance.Flash(renderer, time));
    }

    IEnumerator Flash(SpriteRenderer renderer, float time)
    {
        Material normal = renderer.material;
        renderer.material = flashMaterial;
        yield return new WaitForSeconds(time);
        if (renderer != null)
        {
            renderer.material = normal;
        }
    }
}
