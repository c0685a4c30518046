using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean engine, cleared saved data and the scripts' and services'
/// static state as at the first test's start, then plays the game through the start's own scenes and commands.
/// </summary>
public abstract class GameTest
{
    static readonly Dictionary<FieldInfo, object> launch = new Dictionary<FieldInfo, object>();

    protected GameTest()
    {
        EngineHost.Reset();
        PlayerPrefs.DeleteAll();
        foreach (Type type in new[] { typeof(RGF_GlobalConstant), typeof(GameManager), typeof(RGF_GameData), typeof(AppController), typeof(VungleScript), typeof(Lovin), typeof(AdMob), typeof(AppLovin), typeof(Vungle), typeof(ChartboostSDK.Chartboost), typeof(UnityEngine.Advertisements.Advertisement), typeof(UnityEngine.Purchasing.UnityPurchasing), typeof(RCC_Settings), typeof(I2.Loc.LocalizationManager) })
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (field.IsInitOnly || field.IsLiteral)
                {
                    continue;
                }
                if (launch.ContainsKey(field))
                {
                    field.SetValue(null, launch[field]);
                }
                else
                {
                    launch[field] = field.GetValue(null);
                }
            }
        }
    }

    /// <summary>
    /// Plays typed commands as the start does.
    /// </summary>
    protected static void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Run(line);
        }
    }

    /// <summary>
    /// What the act writes to the console: the game's log and the services' prints.
    /// </summary>
    protected static string Log(Action act)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            act();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    protected static T Get<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected static RGF_GameData Saved
    {
        get { return RGF_GameData.Instance; }
    }

    /// <summary>
    /// From the splash scene to the menu, as the game starts.
    /// </summary>
    protected static void Menu()
    {
        Program.Start();
        Play("wait 5.1");
    }

    /// <summary>
    /// The AdMob banner, by its button in the video store, then back to the main menu.
    /// </summary>
    protected static void ShowBanner()
    {
        Play("click Menu BtnClick btnFreeCoins", "click Ads AdMobBanner", "click VideoStore BtnClick btnCancel");
    }

    /// <summary>
    /// The gameplay scene after the menu's choices of mode, level and truck.
    /// </summary>
    protected static void Level(int mode, int level, int truck = 0)
    {
        Program.Start();
        PlayerPrefs.SetInt("ModeSelection", mode);
        RGF_GlobalConstant.selectedlevel = RGF_GlobalConstant.currentLevel = level;
        Saved.SetCurrentGunIndex(truck);
        UnityEngine.SceneManagement.SceneManager.LoadScene("RGF_GamePlay");
        Play("wait 0.1");
    }
}
