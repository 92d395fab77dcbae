/*
 * Rebuilds a character biography whenever any of nine shared variables changes, and writes it into
 * slot 0 of a shared string collection. OnEnable subscribes OnAnyChanged to each variable and
 * OnDisable removes the same set, so the text is refreshed only while the component is enabled.
 * RegenerateBio joins several parts in order: a heading, bio text from each chosen option that
 * supports it, one alignment paragraph, and the spell text. It picks the alignment paragraph by
 * comparing the two alignment values with five assigned Alignment assets, then fills placeholder
 * tokens.
 */
using UnityEngine;
using ScriptableObjectArchitecture;
using Contracts;


// All scripts with scriptable objects are fully working thanks to many callbacks implemented through the system
public class BioGenerator : MonoBehaviour
{
    // Widely-used object which we need to update
    public StringCollection targetStringCollection;

    /// <summary>
    /// Its value heads the bio and fills "{name}" tokens; a null or empty name falls back to a
    /// "Bio:" heading.
    /// </summary>
    public StringVariable characterName;

    /// <summary>
    /// Each ObjectVariable holds the chosen option asset; RegenerateBio only uses a value when it
    /// implements the matching bio interface, and skips nulls and other types.
    /// </summary>
    public ObjectVariable horizontalAlignment;
    public ObjectVariable verticalAlignment;
    public ObjectVariable mainClass;
    public ObjectVariable sideClass;
    public ObjectVariable race;
    public ObjectVariable subRace;
    public ObjectVariable sex;
    public ObjectVariable spell;

    // Because of some weird thing happening in editor, we need to store all objects we are comparing which are one less then one will be displayed
    public Alignment alGood, alNeutral, alEvil, alChaotic, alLawful;

    // Methods
    void OnEnable()
    {
        // Any of these changing triggers a full rebuild; OnDisable must remove exactly the same
        // listeners.
        characterName.AddListener(OnAnyChanged);
        horizontalAlignment.AddListener(OnAnyChanged);
        verticalAlignment.AddListener(OnAnyChanged);
        mainClass.AddListener(OnAnyChanged);
        sideClass.AddListener(OnAnyChanged);
        race.AddListener(OnAnyChanged);
        subRace.AddListener(OnAnyChanged);
        sex.AddListener(OnAnyChanged);
        spell.AddListener(OnAnyChanged);
    }

    void OnDisable()
    {
        characterName.RemoveListener(OnAnyChanged);
        horizontalAlignment.RemoveListener(OnAnyChanged);
        verticalAlignment.RemoveListener(OnAnyChanged);
        mainClass.RemoveListener(OnAnyChanged);
        sideClass.RemoveListener(OnAnyChanged);
        race.RemoveListener(OnAnyChanged);
        subRace.RemoveListener(OnAnyChanged);
        sex.RemoveListener(OnAnyChanged);
        spell.RemoveListener(OnAnyChanged);
    }

    private void OnAnyChanged()
    {
        // Overwrites the first element rather than adding one, so the bio keeps one fixed slot in
        // the shared collection.
        targetStringCollection[0] = RegenerateBio();
    }


    // Functions
    private string RegenerateBio()
    {
        // An empty name gives "Bio:\n\n", which the final check compares against to detect that
        // nothing else was added.
        string bio = string.IsNullOrEmpty(characterName.Value) ? "Bio:\n\n" : characterName.Value + "\n\n"; // Yeah, that looks weird

        // Sex
        if (sex.Value is IHasBioText HasBioTextSex)
        {
            bio += HasBioTextSex.BioText + "\n\n";
        }

        // Race
        if (race.Value is IHasBioText HasBioTextRace)
        {
            bio += HasBioTextRace.BioText + "\n\n";
        }

        // SubRace
        if (subRace.Value is IHasBioText HasBioTextSubRace)
        {
            bio += HasBioTextSubRace.BioText + "\n\n";
        }

        // Main Class
        if (mainClass.Value is IHasBioText HasBioTextMClass)
        {
            bio += HasBioTextMClass.BioText + "\n\n";
        }

        // Side Class
        if (sideClass.Value is IHasAlternateBioText HasAlternateBioTextSClass)
        {
            // The side class reads AlternateBioText, which CharacterClass maps to bioTextSide, so
            // one class asset reads differently as main and as side class.
            bio += HasAlternateBioTextSClass.AlternateBioText + "\n\n";
        }

        // Alignment
        if (horizontalAlignment.Value == alLawful && verticalAlignment.Value == alGood)
        {
            // Pairs are matched by reference against the assigned assets: horizontal is lawful,
            // neutral or chaotic, and vertical is good, neutral or evil. With distinct assets
            // assigned, at most one of the nine branches adds text, and none does if either value
            // is null. These paragraphs get no trailing blank lines.
            bio += "You know all laws and rules better than anybody else. Your family raised you as a decent being and you have no reason to act against law. " +
                "But sometimes, you feel the law isn't the best option to solve a problem when you are outside of your land. Always act the best you can!";
        }
        if (horizontalAlignment.Value == alNeutral && verticalAlignment.Value == alGood)
        {
            bio += "That's what you are doing, helping people the best you can. Always trying to talk with your enemy before you start the fight. "
                + "You know from your childhood, nobody will help you, so you are helping to disprove this fact!";
        }
        if (horizontalAlignment.Value == alChaotic && verticalAlignment.Value == alGood)
        {
            bio += "Of course, you act the best you can! Anyway sometimes, people can't understand your actions and behaviour.. just.. don't.. forget to act like a good person! As always.";
        }
        if (horizontalAlignment.Value == alLawful && verticalAlignment.Value == alNeutral)
        {
            bio += "Yes, law and so on. You don't make many friends and most of the time you travel alone. You don't need anybody to tell you what the rules are. You know them and if somebody needs your help, you are there!";
        }
        if (horizontalAlignment.Value == alNeutral && verticalAlignment.Value == alNeutral)
        {
            bio += "Just following your destiny and don't make anything suspicious. You are staying away from the problems until problems found you. You aren't even interested in these things.";
        }
        if (horizontalAlignment.Value == alChaotic && verticalAlignment.Value == alNeutral)
        {
            bio += "Sometimes... good sounds good, evil sounds good. But no... staying between those is the best thing you can do! Your parents were always telling you to follow your sixth sense and you.. didn't forget right?";
        }
        if (horizontalAlignment.Value == alLawful && verticalAlignment.Value == alEvil)
        {
            bio += "You are making the worst things but only those who deserve it, you are the law, because the law cannot do it itself. Little help never kills anybody. Or does it?";
        }
        if (horizontalAlignment.Value == alNeutral && verticalAlignment.Value == alEvil)
        {
            bio += "Parents dead, wife dead, kids dead. You can't act like this didn't happen. Anybody who just looks at you badly will feel the cold edge of your weapon.";
        }
        if (horizontalAlignment.Value == alChaotic && verticalAlignment.Value == alEvil)
        {
            bio += "Nobody has value for you. ";
        }

        // Spell
        if (spell.Value is IHasBioText HasBioTextSpell)
        {
            // The spell text follows the alignment paragraph directly, with no separator added
            // before it.
            bio += HasBioTextSpell.BioText + "\n\n";
        }

        // Tokens are replaced after all parts are joined, so placeholders in any asset's text are
        // filled; a null name removes "{name}" tokens.
        bio = bio
            .Replace("{date}","25. 02. 1001")
            .Replace("{month}","Sun")
            .Replace("{where}","Brnö")
            .Replace("{name}",characterName.Value);

        // True only when the name was empty and no part appended anything.
        if (bio == "Bio:\n\n")
        {
            bio = "Provide more information to see your character bio...";
        }
        return bio;
    }

    private void RandomizeName() { 
    }
}
