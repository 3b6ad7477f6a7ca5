using System;
using UnityEngine;

/// <summary>
/// Represents item to give to player if he wins in wheel of fortune.
/// </summary>
public interface IPrize
{
    /// <summary>
    /// How rare the prize is.
    /// </summary>
    PrizeRarity PrizeRarity { get; }

    /// <summary>
    /// Gives concrete prize to Player.
    /// </summary>
    /// <returns>The Player's new prize. If returns <b>this</b>, every following won prize of this type
    /// will give the same prize item, else will be the new item.</returns>
    IPrize GivePlayerPrize();

    /// <summary>
    /// Pops a message to user.
    /// </summary>
    void DoMessageActions();

    /// <summary>
    /// Set once at the prize instantiation/initialization.
    /// </summary>
    void AddToUi(GameObject obj);

    /// <summary>
    /// Every prize type can give only 1 prize item per player
    /// (they will get more items of this type only if <see cref="GivePlayerPrize"/> returns new prize instance).
    /// This method is to check if player has already got this prize item.
    /// </summary>
    /// <returns>If player already has the prize</returns>
    bool HasAlreadyGotPrize();

    /// <summary>
    /// Starts some actions after wheel of fortune won the prize.
    /// </summary>
    /// <returns>Time in which actions complete (in seconds).</returns>
    float StartWheelIconAnimation();

    /// <summary>
    /// Copies another instance of this prize type.
    /// </summary>
    IPrize Copy();
}

/// <summary>
/// Rarity indicates how rare the prize is.
/// Rarity influences chance to get the prize (rarer - lower chance).
/// </summary>
[Serializable]
public enum PrizeRarity
{
    /// <summary>
    /// Values are explicit, so serialized rarities keep their meaning if members are reordered or
    /// inserted. The numbers rise with rarity, which per the summary above means a falling chance.
    /// </summary>
    Common = 1,
    Moderate = 2,
    Rare = 3
}
