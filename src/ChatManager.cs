/*
 * Opening chat only calls CommunityBridge.officialCommunityHandler and keeps no state.
 */
using UnityEngine;

public class ChatManager : MonoBehaviour {

	public void OpenChat()
	{
		CommunityBridge.officialCommunityHandler();
	}
}
