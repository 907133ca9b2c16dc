/*
 * Keeps one busy flag in static fields shared by every instance. `Release` clears it only when
 * given the same name as the latest `Use` call.
 */
using UnityEngine;

public class WWWmutex  {

    static bool use=false;
    static string use_name;
    public WWWmutex(){
       
    }
    public bool IsUse(){
        return use;
    }
    public void Use(string name)
    {
        use = true;
        use_name = name;
    }
    public void Release(string name)
    {
        if (use_name == name)
        {
          use = false;
        }
        else if (use)
        {

        }

    }

}
