/*
 * Per-path settings: Navigate links a city to its destinations, and RescueTruck reads
 * IsArrowsStraight.
 */
using static Custom;
using FluffyUnderware.Curvy;
using System;
using System.Collections.Generic;
using UnityEngine;

public class NavigationPath : MonoBehaviour
{
    [Serializable]
    public class Navigate
    {
        public Cities From;
        public List<Cities> To;
    }

    public List<Navigate> NavigateTo;
    public bool IsArrowsStraight = true;
}
