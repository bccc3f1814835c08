/*
 * Runs the example: one Load, three eggs, then prints the tuning, each body's team, position,
 * equipment and buffs, and an enemy's armor under buff 18.
 */
using RoR2;
using System;

Host.LayEggs(Host.Load(), 3);
Console.WriteLine(Host.Tuning());
foreach (CharacterBody body in Host.Bodies())
{
    Console.WriteLine($"{body.baseNameToken} {body.teamComponent.teamIndex} at {body.transform.position}, equipment {body.inventory.currentEquipmentIndex}, buffs {string.Join(" ", body.timedBuffs)}");
}
CharacterBody enemy = Host.Bodies()[1];
enemy.AddTimedBuff((BuffIndex)18, 8);
enemy.RecalculateStats();
Console.WriteLine($"Enemy armor with buff 18: {enemy.armor}");
