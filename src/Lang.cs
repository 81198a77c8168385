using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads the conversations of the language file Resources/english.txt, where each line is
/// "id: sentence" and a conversation's sentences follow the order of their lines.
/// </summary>
public static class Lang
{
    static Dictionary<string, SentConv> conversations;

    public static SentConv GetConv(string id)
    {
        if (conversations == null)
        {
            conversations = new Dictionary<string, SentConv>();
            foreach (string line in Resources.Load<TextAsset>("english").text.Split('\n'))
            {
                int colon = line.IndexOf(':');
                if (colon < 0)
                {
                    continue;
                }
                string key = line.Substring(0, colon).Trim();
                if (!conversations.ContainsKey(key))
                {
                    conversations[key] = new SentConv();
                }
                conversations[key].sentences.Add(line.Substring(colon + 1).Trim());
            }
        }

        if (!conversations.ContainsKey(id))
        {
            Debug.LogWarning("Conversation " + id + " not found!");
            return new SentConv();
        }
        return conversations[id];
    }
}
