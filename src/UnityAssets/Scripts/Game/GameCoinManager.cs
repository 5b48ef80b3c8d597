/*
 * Pools coin objects for a run and gives each spawned coin a value of 1, 2 or 3 with a matching
 * mesh. Coins move from the InactiveCoins stack into the Coins list on spawn, and back on destroy.
 * When the stack is empty, CreateCoins instantiates another coin. The value cap comes from
 * GameData.TripleValueLevel and the run distance, and SetRandomCoinValue then rolls against that
 * cap. SetActiveSkinPack must run before any spawn, because the meshes are read from the pack it
 * picks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameCoinManager : MonoBehaviour
{
    /// <summary>
    /// Counts spawns since the last DestroyAllCoins; it is static, so every instance shares it.
    /// </summary>
    public static int CoinsSpawnedThisRun = 0;

    /// <summary>
    /// Indexed by PlayerData.CoinSkinPack, so that value must lie within this array's range.
    /// </summary>
    public CoinSkinPack[] CoinSkins;
    private CoinSkinPack m_ActiveSkinPack;
    public GameObject CoinPrefab;
    public int CoinIndex;
    /// <summary>
    /// Coins currently active: SpawnCoin appends to it and DestroyCoin removes from it.
    /// </summary>
    public LinkedList<Coin> Coins = new LinkedList<Coin>();
    /// <summary>
    /// Pool of deactivated coins that SpawnCoin reuses; 30 is only the initial capacity, and the
    /// stack grows as CreateCoins pushes more.
    /// </summary>
    public Stack<Coin> InactiveCoins = new Stack<Coin>(30);

    [Serializable] public class CoinSkinPack
    {
        public Mesh CoinLevel1;
        public Mesh CoinLevel2;
        public Mesh CoinLevel3;
    }
    
    public void OnUpdate()
    {
        // Iterate through list
        var i = GameData.PlayerCurrentCell.m_Coins.Count - 1;
        while (i >= 0)
        {
            GameData.PlayerCurrentCell.m_Coins[i].UpdateCoin();
            i--;
        }
    }
    
    /// <summary>
    /// Disables specified coin
    /// </summary>
    /// <param name="c"></param>
    public void DestroyCoin(Coin c)
    {
        c.Deactivate();
        Coins.Remove(c);
        InactiveCoins.Push(c);
    }

    /// <summary>
    /// Disables specified coin
    /// </summary>
    /// <param name="c"></param>
    /// <param name="reason"></param>
    public void DestroyCoin(Coin c, CoinDestroyReason reason)
    {
        c.Deactivate(reason);
        Coins.Remove(c);
        InactiveCoins.Push(c);
    }
    
    public void SetActiveSkinPack()
    {
        m_ActiveSkinPack = CoinSkins[PlayerData.CoinSkinPack];
    }
    
    public Coin SpawnCoin(float x, float y, float z)
    {
        return SpawnCoin(new Vector3(x, y, z));
    }
    
    public Coin SpawnCoin(Vector3 pos)
    {
        if (InactiveCoins.Count > 0)
        {
            CoinsSpawnedThisRun++;
            Coin c = InactiveCoins.Pop();
            // Value and mesh are set before Activate places the coin at pos.
            SetCoinValueAndMesh(c);

            c.Activate(pos);
            Coins.AddLast(c);

            return c;
        }
        
        // If we don't have any in our pool, spawn more then grab one
        CreateCoins(1);
        return SpawnCoin(pos);
    }
    
    public void SetCoinValueAndMesh(Coin c)
    {
        // Level 0 passes a cap of 0, so every coin is worth 1; any level above 10, or below 0,
        // falls to the level 10 rules.
        switch (GameData.TripleValueLevel)
        {
            case 0:
                SetRandomCoinValue(c, 0);
                break;
                
            case 1:
                SetCoinValueForLevel1(c);
                break;
                
            case 2:
                SetCoinValueForLevel2(c);
                break;

            case 3:
                SetCoinValueForLevel3(c);
                break;

            case 4:
                SetCoinValueForLevel4(c);
                break;
                
            case 5:
                SetCoinValueForLevel5(c);
                break;

            case 6:
                SetCoinValueForLevel6(c);
                break;

            case 7:
                SetCoinValueForLevel7(c);
                break;
            
            case 8:
                SetCoinValueForLevel8(c);
                break;
            
            case 9:
                SetCoinValueForLevel9(c);
                break;

            case 10:
                SetCoinValueForLevel10(c);
                break;

            default:
                SetCoinValueForLevel10(c);
                break;
        }
    }
    
    public void SetCoinValueForLevel1(Coin c)
    {
        if (GameData.DistanceThisRun > 2000)
        {
            SetRandomCoinValue(c, 2);
        }
        else
        {
            SetRandomCoinValue(c, 0);
        }
    }

    public void SetCoinValueForLevel2(Coin c)
    {
        if (GameData.DistanceThisRun > 1500)
        {
            SetRandomCoinValue(c, 2);
        }
        else 
        {
            SetRandomCoinValue(c, 0);
        }
    }

    /// <summary>
    /// Example: at distance 1800 the first test fails and the second passes, giving a cap of 2, so
    /// only single or double coins.
    /// </summary>
    public void SetCoinValueForLevel3(Coin c)
    {
        if (GameData.DistanceThisRun > 2000)
        {
            SetRandomCoinValue(c, 3);
        }
        else if (GameData.DistanceThisRun > 1500)
        {
            SetRandomCoinValue(c, 2);
        }
        else
        {
            SetRandomCoinValue(c, 0);
        }
    }
    
    public void SetCoinValueForLevel4(Coin c)
    {
        if (GameData.DistanceThisRun > 1500)
        {
            SetRandomCoinValue(c, 3);
        }
        else if (GameData.DistanceThisRun > 1000)
        {
            SetRandomCoinValue(c, 2);
        }
        else
        {
            SetRandomCoinValue(c, 0);
        }
    }

    public void SetCoinValueForLevel5(Coin c)
    {
        if (GameData.DistanceThisRun > 750)
        {
            SetRandomCoinValue(c, 3);
        }
        else
        {
            SetRandomCoinValue(c, 0);
        }
    }
    
    public void SetCoinValueForLevel6(Coin c)
    {
        if (GameData.DistanceThisRun > 500)
        {
            SetRandomCoinValue(c, 3);
        }
        else
        {
            SetRandomCoinValue(c, 0);
        }
    }
    
    public void SetCoinValueForLevel7(Coin c)
    {
        if (GameData.DistanceThisRun > 250)
        {
            SetRandomCoinValue(c, 3);
        }
        else
        {
            SetRandomCoinValue(c, 0);
        }
    }

    public void SetCoinValueForLevel8(Coin c)
    {
        if (GameData.DistanceThisRun > 150)
        {
            SetRandomCoinValue(c, 3);
        }
        else
        {
            SetRandomCoinValue(c, 0);
        }
    }

    public void SetCoinValueForLevel9(Coin c)
    {
        if (GameData.DistanceThisRun > 100)
        {
            SetRandomCoinValue(c, 3);
        }
        else
        {
            SetRandomCoinValue(c, 0);
        }
    }

    /// <summary>
    /// Any positive distance allows triple coins; only a distance of 0 or less keeps the cap at 0.
    /// </summary>
    public void SetCoinValueForLevel10(Coin c)
    {
        if (GameData.DistanceThisRun > 0)
        {
            SetRandomCoinValue(c, 3);
        }
        else
        {
            SetRandomCoinValue(c, 0);
        }
    }

    /// <summary>
    /// Caps below 2 always give a value-1 coin. Random.Range(0, 100) returns 0 to 99, so each
    /// chance constant acts as a percentage, raised by 10 points when the Banana skin is selected.
    /// The double roll comes first, and triple gets a second, separate roll only if that fails.
    /// With chances D and T, a triple therefore happens with probability (1 - D/100) × T/100.
    /// </summary>
    public void SetRandomCoinValue(Coin c, int maxValue)
    {
        if (maxValue >= 2)
        {
            if (UnityEngine.Random.Range(0, 100) < GameConstants.DoubleCoinChance + (PlayerData.SkinSelected == AGCharacterData.Banana.ID ? 10 : 0))
            {
                c.MonetaryValue = 2;
                c.meshFilter.mesh = m_ActiveSkinPack.CoinLevel2;
                return;
            }
        }
        
        if (maxValue >= 3)
        {
            if (UnityEngine.Random.Range(0, 100) < GameConstants.TripleCoinChance + (PlayerData.SkinSelected == AGCharacterData.Banana.ID ? 10 : 0))
            {
                c.MonetaryValue = 3;
                c.meshFilter.mesh = m_ActiveSkinPack.CoinLevel3;
                return;
            }
        }
        
        c.MonetaryValue = 1;
        c.meshFilter.mesh = m_ActiveSkinPack.CoinLevel1;
    }
    
    public void DestroyAllCoins()
    {
        CoinsSpawnedThisRun = 0;

        // Iterate through list
        var i = Coins.Count - 1;
        while (i >= 0)
        {
            DestroyCoin(Coins.First.Value, CoinDestroyReason.DELETE_ALL);
            i--;
        }
    }
    
    /// <summary>
    /// Adds maxCoins new coins to the pool, each a prefab instance given a Coin component and
    /// parented under this manager; zero or a negative count creates none.
    /// </summary>
    public void CreateCoins(int maxCoins)
    {
        for (int i = 0; i < maxCoins; i++)
        {
            GameObject go = Instantiate(CoinPrefab) as GameObject;
            Coin c = go.AddComponent<Coin>();
            InactiveCoins.Push(c);
            c.transform.parent = transform;
        }
    }
}
