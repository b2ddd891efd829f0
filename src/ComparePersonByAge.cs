/*
 * Orders Tarakan components by world X position, left to right, with nulls first, so a sorted
 * list's index order matches horizontal placement.
 */
using System.Collections.Generic;

public class ComparePersonByAge : IComparer<Tarakan>
{
    public int Compare(Tarakan tf1, Tarakan tf2)
    {
        if (tf1 == null && tf2 == null)
        {
            return 0;
        }

        if (tf1 == null)
        {
            return -1;
        }

        if (tf2 == null)
        {
            return 1;
        }

        // Ties on X return 0, so List.Sort may reorder them.
        if (tf1.transform.position.x < tf2.transform.position.x)
        {
            return -1;
        }
        else if (tf1.transform.position.x > tf2.transform.position.x)
        {
            return 1;
        }

        return 0;
    }
}
