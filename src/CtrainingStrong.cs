/*
 * Flow class holding only a constructor that calls its base.
 */
using prironor.ui;
using elrinex.entity;
using elrinex.usersystem.api;
using UnityEngine;

public class CtrainingStrong : CflowBase {
	public CtrainingStrong() : base() { }
}
