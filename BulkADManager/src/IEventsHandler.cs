/*
 * Declares a callback taking an int index and returning a Boolean.
 */
using System;

namespace BulkADManager
{
    public interface IEventsHandler
    {
        Boolean onADItemSaved(int index);
    }
}
