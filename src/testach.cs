/*
 * Gives a test screen for achievements: a text field for an ID and buttons to unlock it or fetch
 * its properties. Replies arrive through callbacks registered in Start and removed in OnDestroy,
 * and each reply overwrites the text shown in the box.
 */
using UnityEngine;
using System.Collections;

public class testach : MonoBehaviour {

    private string text = "No Data Loaded";
    private string id = "ACHIEVEMENT_ID";
    void Start()
    {
        Achievements.Init();

        // The handlers are added to events reached through the type name, so they stay registered
        // until they are removed.
        Gree.Unity.CallbackFetcherOpenFeint.OnAchievementPropertiesFetched +=new Gree.Unity.CallbackFetcherOpenFeint.DeferredAchievementPropertiesLoaded(AchievementPropsFetched);
        Gree.Unity.CallbackFetcherOpenFeint.OnAchievementUnlocked += new Gree.Unity.CallbackFetcherOpenFeint.DeferredResultEventHandler(achievementUnlocked);
    }
    /// <summary>
    /// Removing the handlers stops callbacks from reaching this component once it is destroyed.
    /// </summary>
    void OnDestroy()
    {
        Gree.Unity.CallbackFetcherOpenFeint.OnAchievementPropertiesFetched -= AchievementPropsFetched;
        Gree.Unity.CallbackFetcherOpenFeint.OnAchievementUnlocked -= achievementUnlocked;
    }
    void OnGUI()
    {
        // Storing the returned string keeps the user's edits between GUI passes.
        id = GUI.TextField(new Rect(5, 5, Screen.width - 10, 80), id);
        // In a pass where UNLOCK reports a click, the GET INFO button is not drawn.
        if(GUI.Button(new Rect(5, 90, Screen.width - 10, 80), "UNLOCK"))
        {
            OpenFeint.UnlockAchievement(id);
        }
        else if(GUI.Button(new Rect(5, 175, Screen.width - 10, 80), "GET INFO"))
        {
            OpenFeint.AchievementProperties(id);
        }

        GUI.Box(new Rect(5, 260, Screen.width - 10, 160), text);
    }

    /// <summary>
    /// Writes one "Key: k, Value: v" line per entry, shows null values as NULL, and lists entries
    /// in the Hashtable's own order.
    /// </summary>
    void AchievementPropsFetched(Hashtable properties)
    {
        text = string.Empty;

        foreach (DictionaryEntry entry in properties)
        {
            text += "Key: " + entry.Key.ToString() + ", Value: ";
            if (entry.Value != null)
                text += entry.Value.ToString();
            else
                text += "NULL";

            text += "\n";
        }
    }
    /// <summary>
    /// Replaces the text with a success or failure message.
    /// </summary>
    void achievementUnlocked(bool result)
    {
        text = string.Empty;
        
        if (result)
            text = "Achievement unlocked";
        else
            text = "HUYPIZDA";
    }
}
