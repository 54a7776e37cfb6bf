/*
 * Selects stream or JSON content for a response; Stream is 0 and Json is 1.
 */
using UnityEngine;

public enum ResponseContentType
{
    Stream = 0,
    Json,  
}
