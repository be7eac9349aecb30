/*
 * Declares DiscreteGesture as a Gesture subclass with no members of its own.
 */
using UnityEngine;

public class DiscreteGesture:Gesture
{
}
