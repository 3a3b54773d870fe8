using System;
using UnityEngine;

public enum GameState
{
    Game,
    PauseGame
}

/// <summary>
/// The one instance of T, made on a new game object when first asked for.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>, new()
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (!instance)
            {
                var go = new GameObject(typeof(T).Name);
                instance = go.AddComponent<T>();
                DontDestroyOnLoad(go);
            }
            return instance;
        }
    }
}

public class GameManager : MonoSingleton<GameManager>
{
    public static GameState CurrentGameState = GameState.Game;

    public static bool HasInternetConnection
    {
        get { return Application.internetReachability != NetworkReachability.NotReachable; }
    }

    /// <summary>
    /// Runs the action when the game is online, otherwise shows the no-connection message.
    /// </summary>
    public void CheckConnect(Action anAction)
    {
        if (HasInternetConnection)
        {
            anAction();
        }
        else
        {
            UIMessageBoxPanel.ShowNoMarketConnection(null, null);
        }
    }
}

/// <summary>
/// Settings of this build.
/// </summary>
public static class Build
{
    public static bool HasRequests = true;
    public static bool IsMonetizationOn = true;
}
