/*
 * Sends custom analytics events through Unity Analytics, adding the game version from GameManager
 * to every event, but only while AnalyticsOn is set. The Instance property finds a single instance
 * lazily, and that instance is kept alive across scene loads.
 */
using Assets.Scripts.GameScripts.GameLogic;
using Assets.Scripts.Managers;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class AnalyticsManager : GameLogic
{

    // Tracking preferences
    public bool AnalyticsOn;

    private static AnalyticsManager _instance;

    public static AnalyticsManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = GameObject.FindObjectOfType<AnalyticsManager>();

            return _instance;
        }
    }

    public void TrackEvent(string eventName, Dictionary<string, object> parameters)
    {
        if (!AnalyticsOn)
            return;

        // Always track app version
        parameters.Add("app_version", GameManager.Instance.Version);

        // Track analytics
        Analytics.CustomEvent(eventName, parameters);
    }

    protected override void FirstTimeInitialize()
    {
        base.FirstTimeInitialize();
        GameObject.DontDestroyOnLoad(this.gameObject);
    }
    protected override void Initialize()
    {

    }
    protected override void Deinitialize()
    {

    }
}
