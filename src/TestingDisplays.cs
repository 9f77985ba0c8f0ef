/*
 * Declares an empty messenger-enabled behaviour with no members of its own.
 */
using UnityEngine;

public class TestingDisplays : MessengerEnabledBehavior
{

}
