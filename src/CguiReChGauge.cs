/*
 * Gauge element with no behaviour of its own beyond CguiAe.
 */
using UnityEngine;

public class CguiReChGauge : CguiAe
{

	public CguiReChGauge()
	{
	
	}
	
}
