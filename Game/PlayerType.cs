/*
 * Enumerates player types, with a trailing member counting them.
 */
using UnityEngine;

public enum PlayerType
{
    Fatman,
    Burgerman,
    Mexican,
    Wolfmeat,
    Spiderfart,
    Hug,
    Darkfather,
    Crazyking,
    Heavymetal,
    Greendiet,

    /// <summary>
    /// Equals the number of members above it, so it must stay last.
    /// </summary>
    TotalCount,
}
