/*
 * Declares a component class that has no members of its own.
 */
using UnityEngine;
using System.Security.Cryptography;

public class DetectEmulator : MonoBehaviour
{
}
