/*
 * Serializable record pairing a dialog name with its conversation list.
 */
using System.Collections.Generic;

[System.Serializable]
public class AllDialog
{
    public string dialogName;
    public List<Conversation> conversation;
}
