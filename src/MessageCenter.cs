/*
 * Keeps one shared table from numeric message IDs to lists of responders. RegisterMessage adds a
 * responder under an ID, RemoveMessage takes it out again, and SendMessage calls MessageCallback
 * on every responder listed for the ID, in registration order, passing the ID and the arguments.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Response mapping 
/// </summary>
public static class MessageCenter
{
    /// <summary>
    /// Created on the first registration. Lists keep duplicates, so a responder registered twice
    /// under one ID is called twice per send.
    /// </summary>
    private static Dictionary<int, List<IMessage>> s_messageTable = null;

    /// <summary>
    /// Register need to receive message by these function
    /// </summary>
    /// <param name="a_msgID"> Message ID which is for defining each message. </param>
    /// <param name="a_responder"> Responder which need to receive message. </param>
    public static void RegisterMessage(int a_msgID, IMessage a_responder)
    {
        if (s_messageTable == null)
            s_messageTable = new Dictionary<int, List<IMessage>>();

        if (s_messageTable.ContainsKey(a_msgID))
            s_messageTable[a_msgID].Add(a_responder);
        else
            s_messageTable[a_msgID] = new List<IMessage>() { a_responder };
    }

    /// <summary>
    /// This function can cancel message registration.
    /// </summary>
    /// <param name="a_msgID">Message registed ID which will be remove after this function calling. </param>
    /// <param name="a_responder">Responder which will be not receive any message after this function calling.</param>
    public static void RemoveMessage(int a_msgID, IMessage a_responder)
    {
        if (s_messageTable == null)
            return;

        // List.Remove drops only the first matching entry. An emptied list stays in the table, so
        // a later send to that ID reaches no one and logs no error.
        if (s_messageTable.ContainsKey(a_msgID))
            s_messageTable[a_msgID].Remove(a_responder);
    }

    public static void SendMessage(int a_msgID, params object[] args)
    {
        // The same error is logged when nothing was ever registered and when this ID has no entry.
        if (s_messageTable == null)
        {
            Debug.LogError("No message registed.");
            return;
        }

        if (s_messageTable.ContainsKey(a_msgID))
        {
            // The responders are copied first, so one that registers or removes a responder for
            // this ID during its callback changes only later sends.
            IMessage[] responders = s_messageTable[a_msgID].ToArray();
            for (int i = 0; i < responders.Length; i++)
                responders[i].MessageCallback(a_msgID, args);
        }
        else
        {
            Debug.LogError("No message registed.");
        }
    }
}
