// Stand-in for the PlayerPrefsEx plug-in: only its namespace, named in a using line of IConfiguration.cs.
namespace PlayerPrefsEx
{
}
