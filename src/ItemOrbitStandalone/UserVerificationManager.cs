namespace ItemOrbitStandalone;

/// <summary>
/// The current user's level, read by every control's trust gate. Nothing here verifies a user, so it
/// stays at User.
/// </summary>
public static class UserVerificationManager
{
    public static int currentUserTrustLevel = (int)TrustLevel.User;
}
