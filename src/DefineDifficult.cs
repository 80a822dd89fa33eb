/*
 * Serializable set of four float values for attack, health, gold and exp.
 */
using System;

[Serializable]
public class DefineDifficult {
	public float attack;
	public float health;
	public float gold;
	public float exp;
};
