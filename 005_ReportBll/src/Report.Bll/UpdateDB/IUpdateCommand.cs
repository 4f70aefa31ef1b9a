/*
 * Contract for objects that supply a list of command strings.
 */
using System;
using System.Collections.Generic;

namespace Report.Bll.UpdateDB
{
    public interface IUpdateCommand
    {
        List<String> GetCommand();
    }
}
