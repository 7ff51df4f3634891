// Stand-in for the Facebook wrapper (BPSocial, ActionFacebook): nobody is signed in, so login
// and invites answer not signed in; each call is logged; no network is reached.
using System;
using System.Collections;
using UnityEngine;

public enum ActionFacebook { Login, InviteFriend }

public class BPSocial
{
	static BPSocial instance;

	public static BPSocial Instance { get { return instance ?? (instance = new BPSocial()); } }

	public IEnumerator Login(Action<string> callback)
	{
		Debug.Log("Facebook Login");
		yield return null;
		callback(": not signed in");
	}

	public void InviteFriend(Action<ActionFacebook, string> callback)
	{
		Debug.Log("Facebook InviteFriend");
		callback(ActionFacebook.InviteFriend, "NotSignedIn");
	}
}
