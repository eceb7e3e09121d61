/*
 * Event object naming one reply kind by ID and holding named extra values. A static queue is
 * drained by Update, which passes each event to the OnEventArgs subscribers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TEventArgs:System.EventArgs
{
	public readonly IDs ID;
	Dictionary<string,object> FParams = new Dictionary<string, object>();

	public enum IDs
	{
		Ret_Login,
		Ret_Update_Login,

		Ret_Add_Coin,
		Ret_User_Data,
		Ret_Update_ProFile,

		Ret_Title_Data,
		Ret_LeaderBoard_Data,		
		Ret_LeaderBoard_Datas,		
		Ret_Level_Data,
		Ret_Update_Last_Play_Level,
		Ret_Map_Data,
		Ret_Update_Life,
		Ret_Update_Coin,		
		Ret_Update_Level,
		Ret_Remove_AD_Flag
	}

	public TEventArgs(IDs _id)
	{
		ID = _id;
	}

	/// <summary>
	/// Dictionary.Add throws on a duplicate key, so each key can be added only once.
	/// </summary>
	public void Add(string key,object data)
	{
		FParams.Add(key,data);
	}

	public object Get(string key)
	{
		object result = null;
		FParams.TryGetValue (key, out result);
		return result;
	}

	/// <summary>
	/// A missing key yields null for reference types; for non-nullable value types the cast from
	/// null throws.
	/// </summary>
	public T Get<T>(string key)
	{
		object result = null;
		FParams.TryGetValue (key, out result);
		return (T)result;
	}
	
	public delegate void OnEventArgsHandler(TEventArgs e);
	
	public static event OnEventArgsHandler OnEventArgs;
	
	public static Queue<TEventArgs> EventQueue = new Queue<TEventArgs>();
		
	/// <summary>
	/// Events dequeued while no handler is subscribed are dropped.
	/// </summary>
	public static void Update ()
	{
		while (EventQueue.Count != 0) {	
			TEventArgs e = EventQueue.Dequeue ();
			if (OnEventArgs != null)
				OnEventArgs (e);
		}
	}
}
