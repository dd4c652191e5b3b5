// Stand-in for NGUI 2.x BetterList: the list NGUI fills widget geometry into.
using System.Collections.Generic;

public class BetterList<T> : List<T>
{
}
