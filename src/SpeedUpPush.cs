/*
 * Drives the speed-boost particle effect through three calls made in order. StartSpeedUp turns
 * looping on and shows the effect, SpeedDown lets the systems finish their current cycle, and
 * SpeedDownOver hides the root object.
 */
using DG.Tweening;
using UnityEngine;

public class SpeedUpPush : Singleton<SpeedUpPush>
{
    public GameObject MainPush;
    public ParticleSystem[] Push;
    void Start()
    {
       
    }


    void Update()
    {
        
    }

    public void StartSpeedUp()
    {
        for (int i = 0; i < Push.Length; i++) 
        {
            // MainModule is a struct that wraps the particle system, so setting loop on this local
            // copy still changes Push[i].
            var Push0123Main = Push[i].main;
            Push0123Main.loop = true;
        }      
        MainPush.SetActive(true);
    }

    public void SpeedDown()
    {
        for (int i = 0; i < Push.Length; i++)
        {
            var Push0123Main = Push[i].main;
            // With looping off, each system plays out its current cycle and then stops emitting,
            // while MainPush stays active until SpeedDownOver.
            Push0123Main.loop = false;

        }

    }

    public void SpeedDownOver()
    {
        MainPush.SetActive(false);
    }
}
