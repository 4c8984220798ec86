/*
 * An empty Unity component; attaching it adds no behaviour.
 */
using UnityEngine;
using GameStateManagement;

public class StoreKitMorphball : MonoBehaviour
{
}
