/*
 * Two movement states numbered from 1, so zero matches neither.
 */
using System;

[Serializable]
public enum MoveModeType
{
    STOP = 1,
    FORWARD = 2,
}
