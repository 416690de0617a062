/// <summary>
/// Identifies each sound effect played through GameController.PlaySoundEffect.
/// </summary>
public enum SoundEffects { Click, GetHit, DrinkGoodPotion, DrinkBadPotion, ThrowGoodPotion, ThrowBadPotion, OpenGoodChest, OpenBadChest, DefeatEnemy};
