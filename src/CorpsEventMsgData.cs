/*
 * Holds a single ChatType value for a corps event message.
 */
using UnityEngine;
using CProto;

public class CorpsEventMsgData 
{
	public ChatType corpsEvent;
}
