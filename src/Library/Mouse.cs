/*
 * The namespace Library.Mouse. Test2_HookMain imports it but uses nothing from it, so it holds
 * nothing.
 */
namespace Library.Mouse {
}
