/*
 * Shows a rolling chat log. Messages join a queue capped at 12 entries and the output text is
 * rebuilt from the queue after every change. Update drops the oldest entry after each 30 seconds
 * without a new message.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Timers;

public class ChatLogger : MonoBehaviour
{
    const int MESSAGE_COUNT = 12;

    Queue<string> m_messages;

    float m_messageTime;
    float messageTime = 30.0f;
    public  Text outputField;
    InputField m_inputField;
    int m_messageCount=MESSAGE_COUNT;

    public void Awake()
    {
        m_messages = new Queue<string>(MESSAGE_COUNT);
    }

    public void Update()
    {
        // addMessage resets this timer, so messages only start to expire 30 seconds after the
        // newest one. After that, one message goes every 30 seconds.
        m_messageTime += Time.deltaTime;
        if (m_messageTime > messageTime && m_messages != null && m_messages.Count > 0)
        {
            m_messages.Dequeue();
            m_messageTime = 0.0f;
            if( outputField )
                outputField.text = string.Empty;
            foreach (string message in m_messages)
            {
                if( outputField )
                    outputField.text += message +"\n";
            }
        }
    }

    // Call this to add a message
    public void addMessage(string message)
    {
        m_messages.Enqueue(message); // Add the newest message
        // A 13th message pushes out the oldest, so at most 12 lines show.
        if (m_messages.Count > m_messageCount)
        {
            m_messages.Dequeue(); // Remove oldest message
        }
        m_messageTime = 0.0f;
        if (outputField)
        {
            outputField.text = string.Empty;
            foreach (string msg in m_messages)
            {
                outputField.text += msg + "\n";
            }
        }
    }
}
