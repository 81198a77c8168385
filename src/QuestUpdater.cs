/*
 * Rebuilds the attached TextMeshPro label from GameManager.quests, one quest per line, whenever
 * UpdateQuests runs after Awake has cached the component.
 */
using UnityEngine;
using TMPro;

public class QuestUpdater : MonoBehaviour {

    TextMeshProUGUI text;
    void Awake() {
        text = GetComponent<TextMeshProUGUI>();
    }

    public void UpdateQuests() {
        text.text = "";
        bool first = true;
        foreach(string quest in GameManager.quests) {
            // A newline precedes every quest but the first, so the label has no leading blank
            // line.
            if (!first) {
                this.text.text += "\n" + quest;
            } else {
                this.text.text += quest;
            }
            first = false;
        }
    }

}
