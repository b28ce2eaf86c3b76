/*
 * Base behaviour for objects with an energy pool that call a handler each time the energy drops
 * through a threshold. The thresholds start as fractions of 75%, 30% and 0%, and initEnergy turns
 * them into absolute values, so it has to run exactly once before any damage is taken. Subclasses
 * override the handler hooks.
 */
using UnityEngine;

public class EnergyObject : MonoBehaviour {
    protected float currentEnergy;
    protected int currentEnergyLevel;
    public float initialEnergy = 100f;
    protected float[] energiesDamageLevels = new float[] { 0.75f, 0.3f, 0f };

    protected SimpleHandler[] energyLevelHandlers;

    protected virtual void initEnergy() {
        currentEnergy = initialEnergy;
        for (int i = 0; i < energiesDamageLevels.Length; i++) {
            // For example, with initialEnergy 100 the thresholds become 75, 30 and 0.
            energiesDamageLevels[i] *= currentEnergy;
        }
        initEnergyChangeHandlers();
    }

    protected virtual void onNothing() {
    }

    protected virtual void onDestroy() {
        // Default implementation does nothing 
        
    }

    protected virtual void initEnergyChangeHandlers() {
        energyLevelHandlers = new SimpleHandler[3];
        // The first two levels call onNothing and only the last calls onDestroy.
        for (int i = 0; i < energyLevelHandlers.Length - 1; i++) {
            energyLevelHandlers[i] = new SimpleHandler(onNothing);
        }
        energyLevelHandlers[energyLevelHandlers.Length - 1] = new SimpleHandler(onDestroy);
    }

    public virtual void decreaseEnergy(float val) {
        Debug.Log("Decreasing energy " + val);
        // Once the energy is at or below zero, further damage is ignored.
        if (currentEnergy <= 0) {
            return;
        }
        currentEnergy -= val;

        // The loop lets one large hit pass several thresholds and fire each handler in order; for
        // example, energy 80 hit by 60 drops to 20 and fires levels 0 and 1.
        while (currentEnergyLevel < energiesDamageLevels.Length && currentEnergy <= energiesDamageLevels[currentEnergyLevel]) {
            if (currentEnergyLevel < energyLevelHandlers.Length && energyLevelHandlers[currentEnergyLevel] != null) {
                energyLevelHandlers[currentEnergyLevel]();
            }
            // The energy is clamped at zero inside the loop, which always reaches the 0 threshold
            // once the energy has gone negative.
            if (currentEnergy < 0) {
                currentEnergy = 0;
            }
            currentEnergyLevel++;
        }
    }


    public  float getCurrentEnergy() {
        return currentEnergy;
    }
}
