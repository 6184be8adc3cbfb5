/*
 * Loads the scene named DataTransfer when ShowDataTransger is invoked.
 */
using UnityEngine;

public class DataTransferBox : MonoBehaviour {
	
	public void ShowDataTransger()
	{
		Application.LoadLevel("DataTransfer");
	}
}
