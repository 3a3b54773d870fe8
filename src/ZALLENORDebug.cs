/*
 * Passes system messages and exceptions straight to Unity's debug log.
 */
using System;
using UnityEngine;

public static class ZALLENORDebug
{
	public static void LogSystem(string aMessage)
	{
		Debug.Log(aMessage);
	}

	public static void LogException(Exception anException)
	{
		Debug.LogException(anException);
	}
}
