/*
 * Declares an empty class with no members or behavior of its own.
 */
using UnityEngine;

public class Test2_TimeAttackStaticData
{
		

}
