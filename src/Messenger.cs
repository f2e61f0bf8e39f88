/*
 * Sends SendMessage calls to configured objects, each after its own delay, using coroutines
 * started on the sender. OneTime limits a Messenger to its first send.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class Messenger
{
    public bool OneTime;
    public ReciverObject[] recivers;
    private bool sended;

    public void SendMessages(MonoBehaviour sender)
    {
        // sended is set after the first send, so later calls do nothing only when OneTime is true.
        if (sended == false || OneTime == false)
        {
            for (int i = 0; i < recivers.Length; i++)
            {
                sender.StartCoroutine(recivers[i].SendWithDelay(sender));
            }

            sended = true;
        }
    }
}

[System.Serializable]
public class ReciverObject
{
    public GameObject Reciver;
    public string Action;
    public float Delay;

    public IEnumerator SendWithDelay(MonoBehaviour sender)
    {
        yield return new WaitForSeconds(Delay);

        // A receiver destroyed during the delay is skipped.
        if (Reciver)
        {
            Reciver.SendMessage(Action);
        }
    }
}
