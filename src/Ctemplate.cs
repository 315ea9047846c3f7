/*
 * Empty flow class whose constructor only calls the CflowBase constructor.
 */
using UnityEngine;

public class Ctemplate : CflowBase
{
	public Ctemplate() : base()
	{
	}
}
