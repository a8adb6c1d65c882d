/*
 * Wraps a public list of Resource1 items that stays null until assigned.
 */
using System.Collections.Generic;
namespace Slots.ResourceXml
{
    class ResourceA
    {
        public List<Resource1> listB;
    }
}
