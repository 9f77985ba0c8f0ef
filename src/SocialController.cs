/// <summary>
/// Empty messenger-enabled behaviour with no members of its own.
/// </summary>
public class SocialController : MessengerEnabledBehavior
{



}
