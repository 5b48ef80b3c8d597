/*
 * Spawns, updates and reuses Chav figures using two lists: Chavs holds the figures being updated,
 * and InactiveChavs holds finished figures that wait for reuse. AddChav takes the first reusable
 * figure or builds a new one from a random prefab, then starts it on the given cell. OnUpdate
 * advances each figure every frame and moves any figure whose ChavActive is false into the reuse
 * list with its renderer hidden. DestroyAll does the same for every figure at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChavManager : MonoBehaviour
{
    public GameObject[] ChavPrefabs;
    public GameObject ShadowPrefab;

    public List<Chav> Chavs = new List<Chav>();
    public List<Chav> InactiveChavs = new List<Chav>();
    
    float dt;
    
    /// <summary>
    /// This overload picks a random cover index from 0 to 4 (the integer Random.Range excludes its
    /// maximum) and counts toward GameData.ChavsAboutToSpawn. The indexed overload below counts
    /// toward ChavsSpawned instead.
    /// </summary>
    public void AddChav(stCell cell)
    {
        Chav chav = null;
        
        if (InactiveChavs.Count > 0)
        {
            chav = InactiveChavs[0];
            InactiveChavs.RemoveAt(0);
            chav.SetObjectActive();
        }
        else
        {
            // A reused figure keeps the prefab it was first built from; a random prefab is chosen
            // only when a new figure is built.
            chav = InstantiateNewChav(Random.Range(0, ChavPrefabs.Length));
        }
        
        Chavs.Add(chav);
        chav.OnStart(cell.CellPosition, cell.CellDirection, Random.Range(0, 5));
        GameData.ChavsAboutToSpawn ++;
    }
    
    public void AddChav(stCell cell, int index)
    {
        Chav chav = null;
        
        if (InactiveChavs.Count > 0)
        {
            chav = InactiveChavs[0];
            InactiveChavs.RemoveAt(0);
            chav.SetObjectActive();
        }
        else
        {
            chav = InstantiateNewChav(Random.Range(0, ChavPrefabs.Length));
        }
        
        Chavs.Add(chav);
        chav.OnStart(cell.CellPosition, cell.CellDirection, index);
        GameData.ChavsSpawned ++;
    }
    
    Chav InstantiateNewChav(int index)
    {
        // Here index is the prefab index stored on the figure, which is separate from the cover
        // index passed to OnStart.
        Chav chav = PoolingManager.Create(ChavPrefabs[index]).AddComponent<Chav>();
        chav.index = index;
        chav.transform.parent = this.transform;
        chav.ShadowPrefab = ShadowPrefab;
        
        return chav;
    }
    
    public void DestroyAll()
    {
        // The loop runs backward, so removing the current element never shifts an element that has
        // not been visited yet.
        for (int c = Chavs.Count - 1; c >= 0; c--)
        {
            Chav chav = Chavs[c];
            
            chav.SetShadowOffscreen();
            chav.ChavActive = false;
            Chavs.Remove(chav);
            InactiveChavs.Add(chav);
            chav.SetObjectInactive();
        }
    }
    
    public void OnUpdate()
    {
        dt = Time.deltaTime;
        
        // UpdateChav takes the counter by reference so it can step back after a removal.
        for (int c = 0; c < Chavs.Count; c++)
            UpdateChav(ref c);
    }
    
    void UpdateChav(ref int index)
    {
        if (index < Chavs.Count)
        {
            Chav chav = Chavs[index];
        
            if (chav.ChavActive)
                chav.OnUpdate(ref dt);
            else
            {
                Chavs.Remove(chav);
                InactiveChavs.Add(chav);
                chav.SetObjectInactive();
                // Removing shifts the next figure into this slot, and stepping back makes the
                // loop's c++ visit that slot again. For example, removing at index 2 sets c to 1,
                // and the next pass updates the figure that is now at index 2.
                index--;
            }
        }
    }
}
