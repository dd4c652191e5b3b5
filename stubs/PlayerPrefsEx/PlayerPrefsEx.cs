// Stand-in for the PlayerPrefsEx plug-in's namespace: named only in a `using` line, nothing in it is used.
namespace PlayerPrefsEx
{
}
