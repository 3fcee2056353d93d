/*
 * Namespace of the mouse helpers. Test2_HookMain imports it but uses nothing from it, so it holds
 * nothing.
 */
namespace Library.Mouse {
}
