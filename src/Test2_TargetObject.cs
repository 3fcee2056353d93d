/*
 * Holds a deletion flag that DoDelete sets and IsDeleted reports; nothing here clears it.
 */
using UnityEngine;

public class Test2_TargetObject : MonoBehaviour {

	bool isDeleted = false;

	public void DoDelete()
	{
		isDeleted = true;
	}

	public bool IsDeleted()
	{
		return isDeleted;
	}
}
