/*
 * Translates the string passed as extension through one of eleven pairs of suffix tables, chosen
 * by the formatGroup field, with the outputType field changing two results in group 3. Each group
 * runs two passes. The first replaces the whole string with one of the shared entries 36032,
 * 30719, 36059, 36072, 36085, 36106, 36123, 36151 or 36179 when it ends with that group's own
 * entry. The second maps a shared entry back to the group's entry and returns it. Both fields are
 * only read here, so callers must set them before calling, and a formatGroup outside 1 to 11
 * returns an empty string and leaves extension as it was.
 */
using System;
using System.Windows.Forms;
using PSTConverterWizard;
using Microsoft.Win32;
using System.Net.Mime;
using Microsoft.Identity.Client;
using Domino;
using System.Security.Cryptography;
namespace PSTConverterWizard
{
   public partial class MainWindow : Form
   {
      /// <summary>
      /// Returns the group-specific entry for the slot the value falls in, and may also rewrite the
      /// caller's variable through ref, so afterwards the caller holds the shared entry rather than
      /// its own text. Example for group 1: a value ending in entry 34585 is replaced by entry
      /// 36032, and the second pass then returns entry 34585, provided the text of 36032 still ends
      /// with itself once lower-cased. A null extension throws when formatGroup is 1 to 11, because
      /// EndsWith is called on it.
      /// </summary>
      private string MapExtension(ref string extension)
      {
         // Stays empty when the group is unknown or when no second-pass test matches, so an empty
         // return is the only sign that the value was not recognised.
         string result = string.Empty;
         // The group blocks form one else-if chain, so only the block whose number equals
         // formatGroup runs.
         if (formatGroup == 1)
         {
            // First pass, case-sensitive and culture-aware as the plain EndsWith overload is. The
            // whole string, including anything before the suffix, is replaced by the shared entry,
            // and when two tests would both match, the earlier one wins. A value ending in none of
            // the nine is left alone, so a caller may pass a shared entry directly and still reach
            // the second pass.
            if (extension.EndsWith(Strings.Get(34585))) extension = Strings.Get(36032);
            else
            if (extension.EndsWith(Strings.Get(34620))) extension = Strings.Get(30719);
            else
            if (extension.EndsWith(Strings.Get(34641))) extension = Strings.Get(36059);
            else
            if (extension.EndsWith(Strings.Get(34664))) extension = Strings.Get(36072);
            else
            if (extension.EndsWith(Strings.Get(34683))) extension = Strings.Get(36085);
            else
            if (extension.EndsWith(Strings.Get(34727))) extension = Strings.Get(36106);
            else
            if (extension.EndsWith(Strings.Get(34714))) extension = Strings.Get(36123);
            else
            if (extension.EndsWith(Strings.Get(36140))) extension = Strings.Get(36151);
            else
            if (extension.EndsWith(Strings.Get(36162))) extension = Strings.Get(36179);

            // Second pass lower-cases the value before each test, so it accepts any casing of the
            // shared entries, unlike the first pass. It mirrors the first pass slot for slot, and
            // the fifth slot also takes entry 36190, which no first-pass test produces.
            if (extension.ToLower().EndsWith(Strings.Get(36032))) result = Strings.Get(34585);
            else
            if (extension.ToLower().EndsWith(Strings.Get(30719))) result = Strings.Get(34620);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36059))) result = Strings.Get(34641);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36072))) result = Strings.Get(34664);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36085)) || extension.ToLower().EndsWith(Strings.Get(36190))) result = Strings.Get(34683);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36106))) result = Strings.Get(34727);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36123))) result = Strings.Get(34714);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36151))) result = Strings.Get(36140);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36179))) result = Strings.Get(36162);
         }
         else
         if (formatGroup == 2)
         {
            // Group 2 uses the same nine shared entries in the same order as group 1; only the
            // group's own suffixes differ.
            if (extension.EndsWith(Strings.Get(34758))) extension = Strings.Get(36032);
            else
            if (extension.EndsWith(Strings.Get(34795))) extension = Strings.Get(30719);
            else
            if (extension.EndsWith(Strings.Get(34832))) extension = Strings.Get(36059);
            else
            if (extension.EndsWith(Strings.Get(34859))) extension = Strings.Get(36072);
            else
            if (extension.EndsWith(Strings.Get(36199))) extension = Strings.Get(36085);
            else
            if (extension.EndsWith(Strings.Get(15181))) extension = Strings.Get(36106);
            else
            if (extension.EndsWith(Strings.Get(34880))) extension = Strings.Get(36123);
            else
            if (extension.EndsWith(Strings.Get(36232))) extension = Strings.Get(36151);
            else
            if (extension.EndsWith(Strings.Get(36245))) extension = Strings.Get(36179);

            // Returns the same entries the first pass matched, so a value ending in entry 34758 is
            // normalised to 36032 and comes back as 34758.
            if (extension.ToLower().EndsWith(Strings.Get(36032))) result = Strings.Get(34758);
            else
            if (extension.ToLower().EndsWith(Strings.Get(30719))) result = Strings.Get(34795);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36059))) result = Strings.Get(34832);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36072))) result = Strings.Get(34859);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36085)) || extension.ToLower().EndsWith(Strings.Get(36190))) result = Strings.Get(36199);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36106))) result = Strings.Get(15181);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36123))) result = Strings.Get(34880);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36151))) result = Strings.Get(36232);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36179))) result = Strings.Get(36245);
         }
         else
         if (formatGroup == 3)
         {
            // Group 3's own entry for the first slot is 36256, which the second pass returns
            // unless outputType is 29.
            if (extension.EndsWith(Strings.Get(36256))) extension = Strings.Get(36032);
            else
            if (extension.EndsWith(Strings.Get(34936))) extension = Strings.Get(30719);
            else
            if (extension.EndsWith(Strings.Get(34959))) extension = Strings.Get(36059);
            else
            if (extension.EndsWith(Strings.Get(34982))) extension = Strings.Get(36072);
            else
            if (extension.EndsWith(Strings.Get(36293))) extension = Strings.Get(36085);
            else
            if (extension.EndsWith(Strings.Get(35016))) extension = Strings.Get(36106);
            else
            if (extension.EndsWith(Strings.Get(34999))) extension = Strings.Get(36123);
            else
            if (extension.EndsWith(Strings.Get(36330))) extension = Strings.Get(36151);
            else
            if (extension.EndsWith(Strings.Get(36347))) extension = Strings.Get(36179);

            // The first and fifth slots are the only ones in this group whose result depends on
            // outputType.
            if (extension.ToLower().EndsWith(Strings.Get(36032)))
            {
               // With outputType 29 the result is entry 36362 instead of 36256, the entry the
               // first pass matched; any other outputType keeps 36256.
               if (outputType == 29) result = Strings.Get(36362); else result = Strings.Get(36256);
            }
            else
            if (extension.ToLower().EndsWith(Strings.Get(30719))) result = Strings.Get(34936);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36059))) result = Strings.Get(34959);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36072))) result = Strings.Get(34982);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36085)) || extension.ToLower().EndsWith(Strings.Get(36190)))
            {
               // Same switch for the fifth slot, which is reached by either 36085 or 36190:
               // outputType 29 gives entry 36383, and anything else gives 36293, the entry the
               // first pass matched.
               if (outputType == 29) result = Strings.Get(36383); else result = Strings.Get(36293);
            }
            else
            if (extension.ToLower().EndsWith(Strings.Get(36106))) result = Strings.Get(35016);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36123))) result = Strings.Get(34999);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36151))) result = Strings.Get(36330);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36179))) result = Strings.Get(36347);
         }
         else
         if (formatGroup == 4)
         {
            // Group 4 follows the group 1 layout with its own nine entries; its last-slot entry
            // 36450 is reused by group 11.
            if (extension.EndsWith(Strings.Get(35033))) extension = Strings.Get(36032);
            else
            if (extension.EndsWith(Strings.Get(35074))) extension = Strings.Get(30719);
            else
            if (extension.EndsWith(Strings.Get(35111))) extension = Strings.Get(36059);
            else
            if (extension.EndsWith(Strings.Get(35146))) extension = Strings.Get(36072);
            else
            if (extension.EndsWith(Strings.Get(36400))) extension = Strings.Get(36085);
            else
            if (extension.EndsWith(Strings.Get(35184))) extension = Strings.Get(36106);
            else
            if (extension.EndsWith(Strings.Get(35163))) extension = Strings.Get(36123);
            else
            if (extension.EndsWith(Strings.Get(36437))) extension = Strings.Get(36151);
            else
            if (extension.EndsWith(Strings.Get(36450))) extension = Strings.Get(36179);

            // Mirrors the group 4 first pass, so a value ending in entry 35074 becomes 30719 and
            // then returns 35074.
            if (extension.ToLower().EndsWith(Strings.Get(36032))) result = Strings.Get(35033);
            else
            if (extension.ToLower().EndsWith(Strings.Get(30719))) result = Strings.Get(35074);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36059))) result = Strings.Get(35111);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36072))) result = Strings.Get(35146);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36085)) || extension.ToLower().EndsWith(Strings.Get(36190))) result = Strings.Get(36400);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36106))) result = Strings.Get(35184);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36123))) result = Strings.Get(35163);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36151))) result = Strings.Get(36437);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36179))) result = Strings.Get(36450);
         }
         else
         if (formatGroup == 5)
         {
            // Group 5 shares entry 34999 for the seventh slot with groups 3 and 6, and entry 35265
            // for the sixth slot with group 6, so a value with either suffix is rewritten the same
            // way in each of those groups.
            if (extension.EndsWith(Strings.Get(35203))) extension = Strings.Get(36032);
            else
            if (extension.EndsWith(Strings.Get(35226))) extension = Strings.Get(30719);
            else
            if (extension.EndsWith(Strings.Get(35239))) extension = Strings.Get(36059);
            else
            if (extension.EndsWith(Strings.Get(35252))) extension = Strings.Get(36072);
            else
            if (extension.EndsWith(Strings.Get(36461))) extension = Strings.Get(36085);
            else
            if (extension.EndsWith(Strings.Get(35265))) extension = Strings.Get(36106);
            else
            if (extension.EndsWith(Strings.Get(34999))) extension = Strings.Get(36123);
            else
            if (extension.EndsWith(Strings.Get(36476))) extension = Strings.Get(36151);
            else
            if (extension.EndsWith(Strings.Get(36495))) extension = Strings.Get(36179);

            // Because these entries are shared, the seventh slot returns 34999 in groups 3, 5 and
            // 6 alike.
            if (extension.ToLower().EndsWith(Strings.Get(36032))) result = Strings.Get(35203);
            else
            if (extension.ToLower().EndsWith(Strings.Get(30719))) result = Strings.Get(35226);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36059))) result = Strings.Get(35239);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36072))) result = Strings.Get(35252);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36085)) || extension.ToLower().EndsWith(Strings.Get(36190))) result = Strings.Get(36461);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36106))) result = Strings.Get(35265);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36123))) result = Strings.Get(34999);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36151))) result = Strings.Get(36476);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36179))) result = Strings.Get(36495);
         }
         else
         if (formatGroup == 6)
         {
            // Group 6 differs from group 5 only in its first, second, third, fourth, fifth, eighth
            // and ninth entries.
            if (extension.EndsWith(Strings.Get(35284))) extension = Strings.Get(36032);
            else
            if (extension.EndsWith(Strings.Get(35321))) extension = Strings.Get(30719);
            else
            if (extension.EndsWith(Strings.Get(35336))) extension = Strings.Get(36059);
            else
            if (extension.EndsWith(Strings.Get(35349))) extension = Strings.Get(36072);
            else
            if (extension.EndsWith(Strings.Get(36520))) extension = Strings.Get(36085);
            else
            if (extension.EndsWith(Strings.Get(35265))) extension = Strings.Get(36106);
            else
            if (extension.EndsWith(Strings.Get(34999))) extension = Strings.Get(36123);
            else
            if (extension.EndsWith(Strings.Get(36553))) extension = Strings.Get(36151);
            else
            if (extension.EndsWith(Strings.Get(36570))) extension = Strings.Get(36179);

            // Second pass for group 6. Its tests run in the same order as the first pass, and the
            // first matching test sets the result.
            if (extension.ToLower().EndsWith(Strings.Get(36032))) result = Strings.Get(35284);
            else
            if (extension.ToLower().EndsWith(Strings.Get(30719))) result = Strings.Get(35321);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36059))) result = Strings.Get(35336);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36072))) result = Strings.Get(35349);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36085)) || extension.ToLower().EndsWith(Strings.Get(36190))) result = Strings.Get(36520);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36106))) result = Strings.Get(35265);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36123))) result = Strings.Get(34999);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36151))) result = Strings.Get(36553);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36179))) result = Strings.Get(36570);
         }
         else
         if (formatGroup == 7)
         {
            // Group 7 reuses group 4's entry 35163 for the seventh slot; all its other entries are
            // its own.
            if (extension.EndsWith(Strings.Get(35360))) extension = Strings.Get(36032);
            else
            if (extension.EndsWith(Strings.Get(35375))) extension = Strings.Get(30719);
            else
            if (extension.EndsWith(Strings.Get(35406))) extension = Strings.Get(36059);
            else
            if (extension.EndsWith(Strings.Get(35437))) extension = Strings.Get(36072);
            else
            if (extension.EndsWith(Strings.Get(36585))) extension = Strings.Get(36085);
            else
            if (extension.EndsWith(Strings.Get(35448))) extension = Strings.Get(36106);
            else
            if (extension.EndsWith(Strings.Get(35163))) extension = Strings.Get(36123);
            else
            if (extension.EndsWith(Strings.Get(36612))) extension = Strings.Get(36151);
            else
            if (extension.EndsWith(Strings.Get(36629))) extension = Strings.Get(36179);

            // Example: once the first pass has turned a value ending in 36585 into 36085, this
            // chain returns 36585; a value already ending in 36190 also returns 36585.
            if (extension.ToLower().EndsWith(Strings.Get(36032))) result = Strings.Get(35360);
            else
            if (extension.ToLower().EndsWith(Strings.Get(30719))) result = Strings.Get(35375);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36059))) result = Strings.Get(35406);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36072))) result = Strings.Get(35437);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36085)) || extension.ToLower().EndsWith(Strings.Get(36190))) result = Strings.Get(36585);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36106))) result = Strings.Get(35448);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36123))) result = Strings.Get(35163);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36151))) result = Strings.Get(36612);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36179))) result = Strings.Get(36629);
         }
         else
         if (formatGroup == 8)
         {
            // Group 8 uses nine entries found in no other group, with the same slot order as group
            // 1.
            if (extension.EndsWith(Strings.Get(35465))) extension = Strings.Get(36032);
            else
            if (extension.EndsWith(Strings.Get(35484))) extension = Strings.Get(30719);
            else
            if (extension.EndsWith(Strings.Get(35503))) extension = Strings.Get(36059);
            else
            if (extension.EndsWith(Strings.Get(35520))) extension = Strings.Get(36072);
            else
            if (extension.EndsWith(Strings.Get(36638))) extension = Strings.Get(36085);
            else
            if (extension.EndsWith(Strings.Get(35560))) extension = Strings.Get(36106);
            else
            if (extension.EndsWith(Strings.Get(35541))) extension = Strings.Get(36123);
            else
            if (extension.EndsWith(Strings.Get(36657))) extension = Strings.Get(36151);
            else
            if (extension.EndsWith(Strings.Get(36674))) extension = Strings.Get(36179);

            // Second pass for group 8, returning the entry whose suffix the first pass tested in
            // the same slot.
            if (extension.ToLower().EndsWith(Strings.Get(36032))) result = Strings.Get(35465);
            else
            if (extension.ToLower().EndsWith(Strings.Get(30719))) result = Strings.Get(35484);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36059))) result = Strings.Get(35503);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36072))) result = Strings.Get(35520);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36085)) || extension.ToLower().EndsWith(Strings.Get(36190))) result = Strings.Get(36638);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36106))) result = Strings.Get(35560);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36123))) result = Strings.Get(35541);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36151))) result = Strings.Get(36657);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36179))) result = Strings.Get(36674);
         }
         else
         if (formatGroup == 9)
         {
            // Group 9 has its own nine entries; its sixth-slot entry 35740 is also what group 10
            // returns for that slot.
            if (extension.EndsWith(Strings.Get(35585))) extension = Strings.Get(36032);
            else
            if (extension.EndsWith(Strings.Get(35620))) extension = Strings.Get(30719);
            else
            if (extension.EndsWith(Strings.Get(35657))) extension = Strings.Get(36059);
            else
            if (extension.EndsWith(Strings.Get(35692))) extension = Strings.Get(36072);
            else
            if (extension.EndsWith(Strings.Get(36699))) extension = Strings.Get(36085);
            else
            if (extension.EndsWith(Strings.Get(35740))) extension = Strings.Get(36106);
            else
            if (extension.EndsWith(Strings.Get(35721))) extension = Strings.Get(36123);
            else
            if (extension.EndsWith(Strings.Get(36732))) extension = Strings.Get(36151);
            else
            if (extension.EndsWith(Strings.Get(36747))) extension = Strings.Get(36179);

            // Here, as in groups 1 to 8, the fifth slot is the only one that accepts two shared
            // entries.
            if (extension.ToLower().EndsWith(Strings.Get(36032))) result = Strings.Get(35585);
            else
            if (extension.ToLower().EndsWith(Strings.Get(30719))) result = Strings.Get(35620);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36059))) result = Strings.Get(35657);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36072))) result = Strings.Get(35692);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36085)) || extension.ToLower().EndsWith(Strings.Get(36190))) result = Strings.Get(36699);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36106))) result = Strings.Get(35740);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36123))) result = Strings.Get(35721);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36151))) result = Strings.Get(36732);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36179))) result = Strings.Get(36747);
         }
         else
         if (formatGroup == 10)
         {
            // Group 10 has eight first-pass tests, not nine: nothing rewrites to 36059, and the
            // test for 36072 comes before the one for 36085. The sixth slot compares the whole
            // lower-cased value for equality with entry 36762 instead of testing a suffix, so a
            // value with anything before that text is not rewritten.
            if (extension.EndsWith(Strings.Get(35757))) extension = Strings.Get(36032);
            else
            if (extension.EndsWith(Strings.Get(35790))) extension = Strings.Get(30719);
            else
            if (extension.EndsWith(Strings.Get(35848))) extension = Strings.Get(36072);
            else
            if (extension.EndsWith(Strings.Get(35819))) extension = Strings.Get(36085);
            else
            if (extension.ToLower() == Strings.Get(36762)) extension = Strings.Get(36106);
            else
            if (extension.EndsWith(Strings.Get(35865))) extension = Strings.Get(36123);
            else
            if (extension.EndsWith(Strings.Get(36779))) extension = Strings.Get(36151);
            else
            if (extension.EndsWith(Strings.Get(36790))) extension = Strings.Get(36179);

            // In group 10 the third and fifth slots both return 35819, which is also the
            // first-pass suffix for 36085, so a value ending in 35819 comes back as 35819. The
            // sixth slot returns 35740, an entry that this group's first pass does not test and
            // that group 9 uses. The chain still checks 36059, even though this group's first pass
            // never produces it.
            if (extension.ToLower().EndsWith(Strings.Get(36032))) result = Strings.Get(35757);
            else
            if (extension.ToLower().EndsWith(Strings.Get(30719))) result = Strings.Get(35790);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36059))) result = Strings.Get(35819);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36072))) result = Strings.Get(35848);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36085)) || extension.ToLower().EndsWith(Strings.Get(36190))) result = Strings.Get(35819);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36106))) result = Strings.Get(35740);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36123))) result = Strings.Get(35865);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36151))) result = Strings.Get(36779);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36179))) result = Strings.Get(36790);
         }
         else
         if (formatGroup == 11)
         {
            // Group 11 also has eight first-pass tests and no rewrite to 36059, and its last test
            // reuses group 4's entry 36450 for the 36179 slot.
            if (extension.EndsWith(Strings.Get(35882))) extension = Strings.Get(36032);
            else
            if (extension.EndsWith(Strings.Get(35915))) extension = Strings.Get(30719);
            else
            if (extension.EndsWith(Strings.Get(35975))) extension = Strings.Get(36072);
            else
            if (extension.EndsWith(Strings.Get(36805))) extension = Strings.Get(36085);
            else
            if (extension.EndsWith(Strings.Get(36015))) extension = Strings.Get(36106);
            else
            if (extension.EndsWith(Strings.Get(35994))) extension = Strings.Get(36123);
            else
            if (extension.EndsWith(Strings.Get(36834))) extension = Strings.Get(36151);
            else
            if (extension.EndsWith(Strings.Get(36450))) extension = Strings.Get(36179);

            // The third slot returns 35948, an entry that no first-pass test in this group
            // matches, and the fifth slot accepts a third shared entry, 36849, besides 36085 and
            // 36190.
            if (extension.ToLower().EndsWith(Strings.Get(36032))) result = Strings.Get(35882);
            else
            if (extension.ToLower().EndsWith(Strings.Get(30719))) result = Strings.Get(35915);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36059))) result = Strings.Get(35948);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36072))) result = Strings.Get(35975);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36085)) || extension.ToLower().EndsWith(Strings.Get(36190)) || extension.ToLower().EndsWith(Strings.Get(36849))) result = Strings.Get(36805);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36106))) result = Strings.Get(36015);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36123))) result = Strings.Get(35994);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36151))) result = Strings.Get(36834);
            else
            if (extension.ToLower().EndsWith(Strings.Get(36179))) result = Strings.Get(36450);
         }

         // Returns the group entry for the single matching slot, or the empty string set at the
         // start if no group or slot matched; extension keeps any first-pass rewrite either way.
         return result;
      }
   }
}
