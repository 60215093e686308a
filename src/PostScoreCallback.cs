using System;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.game;
using UnityEngine;

/// <summary>
/// Hands a scoreboard result on to its event; a failure is only logged.
/// </summary>
public class PostScoreCallback : App42CallBack
{
    private GameLeaderboardEvent onSuccess;

    public PostScoreCallback(GameLeaderboardEvent onSuccess)
    {
        this.onSuccess = onSuccess;
    }

    public void OnSuccess(object response)
    {
        onSuccess.Raise((Game) response);
    }

    public void OnException(Exception exception)
    {
        Debug.LogError("App42: " + exception.Message);
    }
}
