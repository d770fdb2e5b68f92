/*
 * Builds bare GameObjects named like rig bones, carrying the colliders and hit components under
 * test, and sends them trigger and collision messages directly. Posted CollisionTrigger events are
 * counted through an EventManager listener. Particle and sound effects are counted through printed
 * lines.
 */
using System;
using Jalrinor.Events;
using UnityEngine;
using Xunit;

public class CollisionTests
{
    private static GameObject Part(string name, params Type[] components)
    {
        GameObject part = new GameObject(name);
        foreach (Type component in components)
        {
            part.AddComponent(component);
        }
        return part;
    }

    [Fact]
    public void AForearmLandsOnePunchPerCooldownWithSweatAndBloodOnTheHead()
    {
        Game.Fresh();
        // With SysLevelHigh false, a new head collider is made a trigger; with it true, checked at
        // the end, it is not.
        SysInfoManager.SysLevelHigh = false;
        GameObject head = Part("Bip001 Head", typeof(Collider), typeof(CollisionTrigger));
        Assert.True(head.GetComponent<Collider>().isTrigger);
        Collider forearm = Part("Bip001 R Forearm", typeof(Collider)).GetComponent<Collider>();
        Collider thigh = Part("Bip001 L Thigh", typeof(Collider)).GetComponent<Collider>();
        int posted = 0;
        Action<CollisionTrigger.CollisionEvent> count = e => { Assert.Same(head, e.gameObject); posted++; };
        EventManager.GetInstance().Register(count);

        // Each round moves the clock 1 s, so its first forearm touch posts. The thigh posts
        // nothing, and the forearm touch 0.2 s later falls within the cooldown, giving 30 posts
        // for 30 rounds.
        for (int hit = 0; hit < 30; hit++)
        {
            Time.time += 1;
            head.SendMessage("OnTriggerEnter", thigh);
            head.SendMessage("OnTriggerEnter", forearm);
            Time.time += 0.2f;
            head.SendMessage("OnTriggerEnter", forearm);
        }
        EventManager.GetInstance().Unregister(count);
        Assert.Equal(30, posted);
        Assert.True(Game.Printed("Instantiate Particles/sweat") > 0);
        Assert.True(Game.Printed("Instantiate Particles/blood01") > 0);

        GameObject body = Part("Bip001 Spine", typeof(Collider), typeof(CollisionTrigger));
        // Spine hits must add no blood lines to the count taken before them.
        int blood = Game.Printed("blood");
        for (int hit = 0; hit < 30; hit++)
        {
            Time.time += 1;
            body.SendMessage("OnTriggerEnter", forearm);
        }
        Assert.Equal(blood, Game.Printed("blood"));
        SysInfoManager.SysLevelHigh = true;
        Assert.False(Part("Bip001 Head", typeof(Collider), typeof(CollisionTrigger)).GetComponent<Collider>().isTrigger);
    }

    [Fact]
    public void TheSandbagSoundsOnEveryContactWhileSoundIsOn()
    {
        Game.Fresh();
        GameObject bag = Part("sandbag", typeof(SandbagCollision));
        bag.SendMessage("OnCollisionEnter", new Collision());
        bag.SendMessage("OnCollisionEnter", new Collision());
        // The third contact, made with sound off, plays nothing, so two sounds are printed.
        SoundManager.GetInstance().soundOn = false;
        bag.SendMessage("OnCollisionEnter", new Collision());
        SoundManager.GetInstance().soundOn = true;
        Assert.Equal(2, Game.Printed("Sound fx_sandbag"));
    }
}
