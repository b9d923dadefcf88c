/*
 * Holds the English text for the item library as two read-only lists that run in parallel: entry i
 * of ItemName is the name of the item whose description is entry i of ItemDetail. The dictionary
 * is shared with Const rather than kept separately.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

/// English item names and details for the item library; image names as in Const.
public class ConstEn
{
    /// <summary>
    /// This field holds the same Dictionary object as Const.ItemDicToName, not a copy, so a change
    /// made through either one shows in both. It is not readonly, so it can be pointed elsewhere.
    /// </summary>
    public static Dictionary<int, string> ItemDicToName = Const.ItemDicToName;

    /// <summary>
    /// There are 40 names, in the same order as the 40 details below; adding, removing or moving an
    /// entry in only one list pairs every later name with the wrong detail. The read-only wrapper
    /// lets callers read entries but not add, remove or replace them.
    /// </summary>
    public static readonly ReadOnlyCollection<string>
    ItemName = new ReadOnlyCollection<string>(
    new string[] {
      "Plastic Umbrella",
      "Golf Club",
      "Spatula",
      "Energy Drink",
      "Foxtail",
      "Onion",
      "Cat Food",
      "Toupee",
      "Hatchet",
      "Princess",
      "Green Tea",
      "Dango",
      "Water",
      "Beer",
      "Mohawk",
      "Bug Net",
      "Stepladder",
      "Mandarin Orange",
      "Spoon",
      "Red Glasses",
      "3D Glasses",
      "Fishing Net",
      "Pump",
      "Fish Food",
      "Fish Bone",
      "Fish",
      "Fishing Rod",
      "Record",
      "Hot Juice",
      "Ice-Cold Juice",
      "Leash",
      "Scissors",
      "Snowman",
      "Bucket",
      "Hammer",
      "Floor Cushion",
      "Naughty Book",
      "Banana",
      "Rocket",
      "Something Important"
    });

    /// <summary>
    /// Entries may contain escaped quotes, and the twenty-first has an embedded newline, so a Text
    /// showing it breaks onto two lines there.
    /// </summary>
    public static readonly ReadOnlyCollection<string>
    ItemDetail = new ReadOnlyCollection<string>(
    new string[] {
      "Before you know it, you've got a ton of these.",
      "The boss's secret golf club. Rumor has it he practices in the office after everyone's gone.",
      "At a glance it kind of looks like a weapon.",
      "Drink this to power through even the toughest work!",
      "Apparently its proper name is green foxtail, a grass of the genus Setaria.",
      "It's poisonous to dogs and cats, so never give it to them.",
      "It may look tasty, but humans shouldn't eat it!",
      "A man's worth is not measured by how much hair he has.",
      "You'd be pretty scared if a girl was carrying one of these.",
      "\"A princess who lives on the moon\" sounds lovely, but isn't that just an alien...?",
      "Everyone's surprised to learn that green tea, oolong and black tea all come from the same leaves.",
      "Tasty-looking dango. Eat them plain, with nothing on top, for an easy taste of dire poverty.",
      "At sake tastings you sip water in between to reset your palate. So what do you do at a water tasting?",
      "I think the \"pssht!\" when you crack open the can is part of what makes it taste so good!",
      "Wear this with a military uniform and you'll be marked as dangerous, so don't go near any campaign speeches!",
      "Try catching killifish or crayfish with this and it tears right away...",
      "A toy for cheap and easy thrills.",
      "I wonder how Kato's doing, the kid who squirted peel juice at me from his school-lunch mandarin?",
      "We all tried so hard to bend one like a magician, didn't we?",
      "Put these on and you'll feel like you could become a hero!",
      "How about a VR version\nof this game??",
      "If you want to catch killifish or crayfish, use this from the start!",
      "A pump for draining water. Made in Germany.",
      "The staff happily ate the rest.",
      "They say that if a small bone gets stuck in your throat, you should swallow some rice.",
      "Fish swimming in an aquarium. Fish on the dinner table. Same thing.",
      "It probably wouldn't fetch much on a flea market app.",
      "\"A-side\" and \"B-side\" are dead words now, huh.",
      "It warms you right through when you're cold.",
      "Gulping this down when you're drenched in summer sweat makes you feel alive again.",
      "There are so many ways to tie a cord. It's a deep world.",
      "Sharp scissors. Handle with care.",
      "Every city kid's dream.",
      "Made of plastic. Flip it over and hit the bottom with a stick and it sounds like a tom-tom.",
      "It's important to choose a plastic, nylon or rubber head depending on what you're hitting.",
      "Use it as a cushion or fold it in half as a pillow. Pretty handy.",
      "When you go to use a convenience store restroom, you can't help sneaking a peek, right?",
      "A banana pushing the limit between ripe and rotten.",
      "What it looked like before it became space debris.",
      "Don't forget it."
    });
}
