/*
 * Component with no members, used as the type for Test2_HitAND_IgnoreHookCanceller.
 */
using UnityEngine;

public class Test2_HookCanceller : MonoBehaviour
{

}
