/// <summary>
/// Collider check made from the generic containing-class check, with Test2_HookCanceller as its
/// type.
/// </summary>
public class Test2_HitAND_IgnoreHookCanceller : Test2_HitAND_IgnoreContainClass<Test2_HookCanceller>
{
}
