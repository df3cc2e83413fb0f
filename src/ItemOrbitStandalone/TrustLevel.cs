/*
 * Ranks access levels as integers, where higher values pass more trust checks.
 */
namespace ItemOrbitStandalone;

public enum TrustLevel
{
    Dev = 2,
    Trusted = 1,
    User = 0,
    Monkey = -1,
}
