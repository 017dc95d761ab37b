/*
 * Owns the achievement list, which a subclass fills by overriding SetupAchievements during Awake.
 * It forwards Awake, Update, OnEnable and OnDisable to each achievement. Achievements call
 * ShowFulfilledPopup when they become fulfilled, and holding Left Shift while pressing R resets
 * every achievement.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementManager : MonoBehaviour
{
    private List<Achievement> _achievements;
    public AchievementPopupBehaviour _popup;

    public void Awake()
    {
        _achievements = new List<Achievement>();
        // Unity calls OnEnable after Awake on this object, so the list exists before the enable
        // hooks iterate it.
        SetupAchievements(_achievements);

        foreach (var achievement in _achievements)
        {
            achievement.Awake();
        }
    }

    public List<Achievement> GetAchievements()
    {
        return _achievements;
    }
    /// <summary>
    /// Empty here, so a manager that does not override it has no achievements.
    /// </summary>
    public virtual void SetupAchievements(List<Achievement> achievements)
    {        
    }
    public void ShowFulfilledPopup(Achievement achievement)
    {
        _popup.Popup(achievement._icon, achievement._header, achievement._text);
    }

    public void Update()
    {
        foreach (Achievement achievement in _achievements)
        {
            achievement.Update();
        }

        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.R))
        {
            foreach (Achievement achievement in _achievements)
            {
                achievement.Reset();
            }
        }
    }

    public void OnEnable()
    {
        foreach (Achievement achievement in _achievements)
        {
            achievement.OnEnable();
        }
    }

    public void OnDisable()
    {
        foreach (Achievement achievement in _achievements)
        {
            achievement.OnDisable();
        }
    }
} 
