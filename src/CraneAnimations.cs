/*
 * Holds only references and has no behaviour of its own: each vehicle object together with its
 * particle, cargo, track and tyre objects, for other scripts to use.
 */
using UnityEngine;

/// <summary>
/// Holds the level's vehicles and their effects, reached through GamePlayManager.ca.
/// </summary>
public class CraneAnimations : MonoBehaviour
{
    public GameObject craneDriller;
    public GameObject craneDrillerParticles;
    public GameObject drillerParticles;
    public GameObject bullDozer;
    public GameObject excavator;
    public GameObject excavatorGold;
    public GameObject excavatorScoopSand;
    public GameObject excavatorSandParticles;
    public GameObject dumpTruck;
    public GameObject dumpTruckSand;
    public GameObject dumpTruckParticles;
    /// <summary>
    /// The example host fills arrays not listed in its lengths table, like this one, with two
    /// placeholders.
    /// </summary>
    public GameObject[] dumpTruckArches;
    public GameObject roadDestroyer;
    public GameObject roadDestroyerParticles;
    public GameObject[] roadDestroyerTracks;
    /// <summary>
    /// In the example host, these placeholders start with their rotator disabled.
    /// </summary>
    public GameObject[] roadDestroyertyres;
    public GameObject roadCreator;
    public GameObject roadCreatorParticles;
    public GameObject[] roadCreatorTracks;
    public GameObject roller;
    public GameObject[] rollerTyres;
    public GameObject loaderTruck;
    public GameObject loaderVehicles;
}
