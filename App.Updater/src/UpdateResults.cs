/*
 * Enums for the serial signal level (TTL or RS232) and for an update's outcome.
 */
using System.IO.Ports;

namespace App.Updater
{
    public enum Level : int
    {
        TTL               = 0,
        RS232             = 1
    }

    public enum UpdateResult : int
    {
        None                = 0x00,
        Fail                = 0x01,
        Success             = 0x02
    }
}
