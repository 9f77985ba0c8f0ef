/*
 * Enumerates four verification timings: none, onStart, onPurchase, or both.
 */
using UnityEngine;

namespace SIS
{
    public enum VerificationType
    {
        none,
        onStart,
        onPurchase,
        both
    }
}
