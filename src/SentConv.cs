using System.Collections.Generic;

/// <summary>
/// One conversation of the language file: its sentences in order.
/// </summary>
public class SentConv
{
    public List<string> sentences = new List<string>();
}
