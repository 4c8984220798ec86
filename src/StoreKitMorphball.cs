using UnityEngine;
using StoreKit;
using GameStateManagement;
using SimpleJSON;

/// <summary>
/// This class has no members.
/// </summary>
public class StoreKitMorphball : MonoBehaviour
{
}
