/*
 * Declares only a private string-to-string dictionary, which no member uses.
 */
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
    private Dictionary<string, string> Lang;
}
