// Stand-in for Prime31's P31RestKit namespace: named only in `using` lines, nothing in it is used.
namespace P31RestKit
{
}
