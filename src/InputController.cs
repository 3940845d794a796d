/*
 * Base input component: it holds a threshold and the jump and slide callbacks that Logic assigns.
 */
using UnityEngine;
using System;

public class InputController : MonoBehaviour
{
	public float threshold;
	
	public Action jumpEvent;
	public Action slideEvent;
	
	/// <summary>
	/// Does nothing here.
	/// </summary>
	public virtual void SetThreshold(float value)
	{
		
	}
}
