/*
 * Picks an ISys implementation from SysName in Awake, then on Start and every Update has it
 * refresh Target's visibility; Encounter is the only handled case.
 */
using UnityEngine;

namespace SMonitor
{
    public class Encounter : ISys
    {
        public void RefreshEnabled(GameObject target)
        {
            // An encounter must exist and be open; the null check comes first so IsOpen is never
            // read on null.
            target.SetActiveEx(PlayerModel.I.encounter!=null && PlayerModel.I.encounter.IsOpen);
        }

        public void RefreshCDTime(GameObject target)
        {

        }
    }
}

public class SysMonitor : MonoBehaviour
{
    public ISys Sys;
    public SysClassName SysName;

    public GameObject Target;

    public enum SysClassName
    {
        None,
        Encounter,
    }
    

    void Awake()
    {
        // None matches no case, so Sys stays null for Start and Update.
        switch (SysName)
        {
            case SysClassName.Encounter:
                Sys = new SMonitor.Encounter();
                break;
        }
    }

    void Start()
    {
        Sys.RefreshEnabled(Target);
        Sys.RefreshCDTime(Target);
    }

    void Update()
    {
        Sys.RefreshEnabled(Target);
    }
}
