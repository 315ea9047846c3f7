/*
 * Reply that carries one option settings record beside the common and error blocks.
 */
using System;
using UnityEngine;

using elrinex.response.common;
using elrinex.entity;

namespace elrinex.response
{
	[System.Serializable]
	public class OptionResponse
	{
		public Common common;
		public Error error;

		public OptionData optionData;
	}
}
