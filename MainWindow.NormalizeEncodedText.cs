/*
 * Rewrites a caller's string in place through a long, fixed chain of literal substring
 * substitutions, picking one of two substitution sets by testing the text for marker strings. A
 * case-insensitive search for either of two markers chooses the set. Each set then needs one more
 * marker of its own, found with a culture-sensitive, case-sensitive search, before any change is
 * made. Every search and replacement string comes from StringDecoder.Decode, and the only state
 * touched is the ref parameter, which is reassigned after each step. At most one set runs per
 * call, and any exception ends the chain quietly, keeping the steps already done.
 */
using Aspose.Email;
using Aspose.Email.Mapi;
using System;
using System.Drawing.Printing;
using System.IO.Compression;
using System.Windows.Forms;

namespace PSTConverterWizard
{
	public partial class MainWindow : Form
	{
		/// <summary>
		/// Produces its result only through the ref parameter: nothing is returned, and no field of
		/// the form is read or written. The caller's variable is replaced step by step, so after a
		/// call it holds the rewritten text, or the original when no set's markers are found.
		/// </summary>
		private void NormalizeEncodedText(ref string text)
		{
			// Any exception thrown by Decode, IndexOf or Replace lands in the empty catch below
			// and is dropped. Because each step assigns straight back to the ref parameter, the
			// caller keeps every substitution made before the throw. A null text fails at the
			// first IndexOf and stays null. String.Replace also throws if its search string is
			// null or empty, which would stop the chain at that step.
			try
			{
				// OrdinalIgnoreCase compares character codes while folding letter case, so a
				// marker matches in any capitalisation. The flag is true only when both markers
				// are absent. For example, if only Decode(7054) occurs, the second IndexOf returns
				// a position of 0 or more, the right side is false, and the flag becomes false,
				// which leads into the first set.
				bool skip = text.IndexOf(StringDecoder.Decode(41682), 0, StringComparison.OrdinalIgnoreCase) < 0 && text.IndexOf(StringDecoder.Decode(7054), 0, StringComparison.OrdinalIgnoreCase) < 0;
				// Despite its name, a true flag here does not end the method; it sends control to
				// the else branch and the second set.
				if (!skip)
				{
					// The flag is reused for this set's own gate. IndexOf(string, int) without a
					// StringComparison uses the current culture and is case-sensitive, so this
					// test can match differently from the first one. If a first-test marker occurs
					// but Decode(41703) does not, neither set runs and the text comes back
					// unchanged.
					skip = (text.IndexOf(StringDecoder.Decode(41703), 0) < 0);
					if (!skip)
					{
						// String.Replace swaps every non-overlapping occurrence, scanning left to
						// right with an ordinal, case-sensitive match, and returns a new string.
						// Because the result is reassigned each time, every later step sees the
						// output of all earlier ones, so reordering the steps can change the
						// result.
						text = text.Replace(StringDecoder.Decode(41706), "");
						// When a replacement value contains the pattern of a step further down,
						// that later step rewrites it again. A step's output is only final if no
						// later pattern can match it.
						text = text.Replace(StringDecoder.Decode(41719), StringDecoder.Decode(41732));
						text = text.Replace(StringDecoder.Decode(41735), StringDecoder.Decode(41748));
						text = text.Replace(StringDecoder.Decode(41751), StringDecoder.Decode(41764));
						text = text.Replace(StringDecoder.Decode(41767), StringDecoder.Decode(41780));
						text = text.Replace(StringDecoder.Decode(41783), StringDecoder.Decode(41796));
						text = text.Replace(StringDecoder.Decode(41799), StringDecoder.Decode(41812));
						text = text.Replace(StringDecoder.Decode(41815), StringDecoder.Decode(41828));
						text = text.Replace(StringDecoder.Decode(41831), StringDecoder.Decode(41844));
						text = text.Replace(StringDecoder.Decode(41847), StringDecoder.Decode(41860));
						text = text.Replace(StringDecoder.Decode(41863), StringDecoder.Decode(41876));
						text = text.Replace(StringDecoder.Decode(41879), StringDecoder.Decode(41892));
						text = text.Replace(StringDecoder.Decode(41895), StringDecoder.Decode(41908));
						// A deletion joins the text on either side of each removed piece, which
						// can create a match for a later pattern that was not in the input.
						text = text.Replace(StringDecoder.Decode(41911), "");
						text = text.Replace(StringDecoder.Decode(41924), StringDecoder.Decode(41937));
						text = text.Replace(StringDecoder.Decode(41940), StringDecoder.Decode(41953));
						text = text.Replace(StringDecoder.Decode(41956), StringDecoder.Decode(41969));
						text = text.Replace(StringDecoder.Decode(41972), StringDecoder.Decode(41985));
						text = text.Replace(StringDecoder.Decode(41988), StringDecoder.Decode(42001));
						text = text.Replace(StringDecoder.Decode(42004), StringDecoder.Decode(42017));
						text = text.Replace(StringDecoder.Decode(42020), StringDecoder.Decode(42033));
						text = text.Replace(StringDecoder.Decode(42036), StringDecoder.Decode(42049));
						text = text.Replace(StringDecoder.Decode(42052), StringDecoder.Decode(42065));
						text = text.Replace(StringDecoder.Decode(42068), StringDecoder.Decode(42081));
						text = text.Replace(StringDecoder.Decode(42084), StringDecoder.Decode(42097));
						text = text.Replace(StringDecoder.Decode(42100), StringDecoder.Decode(42113));
						text = text.Replace(StringDecoder.Decode(42116), StringDecoder.Decode(42129));
						text = text.Replace(StringDecoder.Decode(42132), StringDecoder.Decode(42145));
						text = text.Replace(StringDecoder.Decode(42148), StringDecoder.Decode(42161));
						text = text.Replace(StringDecoder.Decode(42164), StringDecoder.Decode(42177));
						text = text.Replace(StringDecoder.Decode(42180), StringDecoder.Decode(42193));
						text = text.Replace(StringDecoder.Decode(42196), StringDecoder.Decode(42209));
						text = text.Replace(StringDecoder.Decode(42212), StringDecoder.Decode(42225));
						text = text.Replace(StringDecoder.Decode(42228), StringDecoder.Decode(42241));
						text = text.Replace(StringDecoder.Decode(42244), StringDecoder.Decode(42257));
						text = text.Replace(StringDecoder.Decode(42260), StringDecoder.Decode(42273));
						text = text.Replace(StringDecoder.Decode(42276), StringDecoder.Decode(42289));
						text = text.Replace(StringDecoder.Decode(42292), StringDecoder.Decode(42305));
						text = text.Replace(StringDecoder.Decode(42308), StringDecoder.Decode(42321));
						text = text.Replace(StringDecoder.Decode(42324), StringDecoder.Decode(42337));
						text = text.Replace(StringDecoder.Decode(42340), StringDecoder.Decode(42353));
						text = text.Replace(StringDecoder.Decode(42356), StringDecoder.Decode(42369));
						text = text.Replace(StringDecoder.Decode(42372), StringDecoder.Decode(42385));
						text = text.Replace(StringDecoder.Decode(42388), StringDecoder.Decode(42401));
						text = text.Replace(StringDecoder.Decode(42404), StringDecoder.Decode(42417));
						text = text.Replace(StringDecoder.Decode(42420), StringDecoder.Decode(42433));
						text = text.Replace(StringDecoder.Decode(42436), StringDecoder.Decode(42449));
						text = text.Replace(StringDecoder.Decode(42452), StringDecoder.Decode(42465));
						text = text.Replace(StringDecoder.Decode(42468), StringDecoder.Decode(42481));
						// The replacement written here, Decode(42497), is also what the second set
						// writes for a different pattern, so both sets can turn unlike input into
						// the same output string. The same sharing holds for many replacements
						// below.
						text = text.Replace(StringDecoder.Decode(42484), StringDecoder.Decode(42497));
						text = text.Replace(StringDecoder.Decode(42500), StringDecoder.Decode(42513));
						text = text.Replace(StringDecoder.Decode(42516), StringDecoder.Decode(42529));
						text = text.Replace(StringDecoder.Decode(42532), StringDecoder.Decode(42545));
						text = text.Replace(StringDecoder.Decode(42548), StringDecoder.Decode(42561));
						text = text.Replace(StringDecoder.Decode(42564), StringDecoder.Decode(42577));
						// Another plain deletion in the middle of the chain; the steps after it
						// see the shortened text.
						text = text.Replace(StringDecoder.Decode(42580), "");
						text = text.Replace(StringDecoder.Decode(42593), StringDecoder.Decode(42606));
						text = text.Replace(StringDecoder.Decode(42609), StringDecoder.Decode(42622));
						text = text.Replace(StringDecoder.Decode(42625), StringDecoder.Decode(42638));
						text = text.Replace(StringDecoder.Decode(42641), StringDecoder.Decode(42654));
						text = text.Replace(StringDecoder.Decode(42657), StringDecoder.Decode(42670));
						text = text.Replace(StringDecoder.Decode(42673), StringDecoder.Decode(42686));
						text = text.Replace(StringDecoder.Decode(42689), StringDecoder.Decode(42702));
						text = text.Replace(StringDecoder.Decode(42705), StringDecoder.Decode(42718));
						text = text.Replace(StringDecoder.Decode(42721), StringDecoder.Decode(42734));
						text = text.Replace(StringDecoder.Decode(42737), StringDecoder.Decode(42750));
						text = text.Replace(StringDecoder.Decode(42753), StringDecoder.Decode(42766));
						text = text.Replace(StringDecoder.Decode(42769), StringDecoder.Decode(42782));
						text = text.Replace(StringDecoder.Decode(42785), StringDecoder.Decode(42798));
						text = text.Replace(StringDecoder.Decode(42801), StringDecoder.Decode(42814));
						text = text.Replace(StringDecoder.Decode(42817), StringDecoder.Decode(42830));
						text = text.Replace(StringDecoder.Decode(42833), StringDecoder.Decode(42846));
						text = text.Replace(StringDecoder.Decode(42849), StringDecoder.Decode(42862));
						text = text.Replace(StringDecoder.Decode(42865), StringDecoder.Decode(42878));
						text = text.Replace(StringDecoder.Decode(42881), StringDecoder.Decode(42894));
						text = text.Replace(StringDecoder.Decode(42897), StringDecoder.Decode(42910));
						text = text.Replace(StringDecoder.Decode(42913), StringDecoder.Decode(42926));
						text = text.Replace(StringDecoder.Decode(42929), StringDecoder.Decode(42942));
						text = text.Replace(StringDecoder.Decode(42945), StringDecoder.Decode(42958));
						text = text.Replace(StringDecoder.Decode(42961), StringDecoder.Decode(42974));
						text = text.Replace(StringDecoder.Decode(42977), StringDecoder.Decode(42990));
						text = text.Replace(StringDecoder.Decode(42993), StringDecoder.Decode(43006));
						text = text.Replace(StringDecoder.Decode(43009), StringDecoder.Decode(43022));
						text = text.Replace(StringDecoder.Decode(43025), StringDecoder.Decode(43038));
						text = text.Replace(StringDecoder.Decode(43041), StringDecoder.Decode(43054));
						text = text.Replace(StringDecoder.Decode(43057), StringDecoder.Decode(43070));
						text = text.Replace(StringDecoder.Decode(43073), StringDecoder.Decode(43086));
						text = text.Replace(StringDecoder.Decode(43089), StringDecoder.Decode(43102));
						text = text.Replace(StringDecoder.Decode(43105), StringDecoder.Decode(43118));
						text = text.Replace(StringDecoder.Decode(43121), StringDecoder.Decode(43134));
						text = text.Replace(StringDecoder.Decode(43137), StringDecoder.Decode(43150));
						text = text.Replace(StringDecoder.Decode(43153), StringDecoder.Decode(43166));
						text = text.Replace(StringDecoder.Decode(43169), StringDecoder.Decode(43182));
						text = text.Replace(StringDecoder.Decode(43185), StringDecoder.Decode(43198));
						text = text.Replace(StringDecoder.Decode(43201), StringDecoder.Decode(43214));
						text = text.Replace(StringDecoder.Decode(43217), StringDecoder.Decode(43230));
						text = text.Replace(StringDecoder.Decode(43233), StringDecoder.Decode(43252));
						text = text.Replace(StringDecoder.Decode(43255), "");
						// Deletes Decode(43274), the value the second set writes as a replacement
						// in two of its steps. Since a call runs only one set, those written
						// values survive the call that produced them.
						text = text.Replace(StringDecoder.Decode(43274), "");
						// Last step of this set. Its pattern, Decode(6131), is also a replacement
						// value the second set produces, and nothing after it in this set can
						// rewrite its output.
						text = text.Replace(StringDecoder.Decode(6131), StringDecoder.Decode(30730));
					}
				}
				else
				{
					// A hit at any position, including 0, lets this set run. This set also runs
					// only when neither marker from the first test occurs.
					skip = (text.IndexOf(StringDecoder.Decode(37185), 0) < 0);
					if (!skip)
					{
						// First step of the second set. As in the first set, order matters: every
						// step below works on the result of the steps above.
						text = text.Replace(StringDecoder.Decode(43277), StringDecoder.Decode(43274));
						// From here many steps reuse the first set's replacement values, such as
						// Decode(42497) here, so the two sets map their own patterns onto a shared
						// group of outputs.
						text = text.Replace(StringDecoder.Decode(43288), StringDecoder.Decode(42497));
						text = text.Replace(StringDecoder.Decode(43299), StringDecoder.Decode(42513));
						text = text.Replace(StringDecoder.Decode(43310), StringDecoder.Decode(42529));
						text = text.Replace(StringDecoder.Decode(43321), StringDecoder.Decode(42545));
						text = text.Replace(StringDecoder.Decode(43332), StringDecoder.Decode(42561));
						text = text.Replace(StringDecoder.Decode(43343), StringDecoder.Decode(42577));
						text = text.Replace(StringDecoder.Decode(43354), StringDecoder.Decode(42606));
						text = text.Replace(StringDecoder.Decode(43365), StringDecoder.Decode(42622));
						text = text.Replace(StringDecoder.Decode(43376), StringDecoder.Decode(42638));
						text = text.Replace(StringDecoder.Decode(43387), StringDecoder.Decode(42654));
						text = text.Replace(StringDecoder.Decode(43398), StringDecoder.Decode(42670));
						text = text.Replace(StringDecoder.Decode(43409), "");
						text = text.Replace(StringDecoder.Decode(43420), StringDecoder.Decode(42734));
						text = text.Replace(StringDecoder.Decode(43431), StringDecoder.Decode(42750));
						text = text.Replace(StringDecoder.Decode(43442), StringDecoder.Decode(42766));
						text = text.Replace(StringDecoder.Decode(43453), StringDecoder.Decode(42782));
						text = text.Replace(StringDecoder.Decode(43464), StringDecoder.Decode(42798));
						text = text.Replace(StringDecoder.Decode(43475), StringDecoder.Decode(42814));
						text = text.Replace(StringDecoder.Decode(43486), "");
						text = text.Replace(StringDecoder.Decode(43497), StringDecoder.Decode(42846));
						text = text.Replace(StringDecoder.Decode(43508), StringDecoder.Decode(42862));
						// Writes Decode(42369), the same value the first set writes in place of
						// Decode(42356).
						text = text.Replace(StringDecoder.Decode(43519), StringDecoder.Decode(42369));
						text = text.Replace(StringDecoder.Decode(43530), StringDecoder.Decode(42878));
						text = text.Replace(StringDecoder.Decode(43541), StringDecoder.Decode(42894));
						text = text.Replace(StringDecoder.Decode(43552), StringDecoder.Decode(42910));
						text = text.Replace(StringDecoder.Decode(43563), StringDecoder.Decode(42926));
						text = text.Replace(StringDecoder.Decode(43574), StringDecoder.Decode(42942));
						text = text.Replace(StringDecoder.Decode(43585), StringDecoder.Decode(42958));
						text = text.Replace(StringDecoder.Decode(43596), StringDecoder.Decode(42974));
						// Writes the same Decode(43274) value as this set's first step. The first
						// set deletes that value, but not during this call.
						text = text.Replace(StringDecoder.Decode(43607), StringDecoder.Decode(43274));
						text = text.Replace(StringDecoder.Decode(43618), StringDecoder.Decode(43006));
						text = text.Replace(StringDecoder.Decode(43629), StringDecoder.Decode(43022));
						text = text.Replace(StringDecoder.Decode(43640), StringDecoder.Decode(43038));
						text = text.Replace(StringDecoder.Decode(43651), StringDecoder.Decode(43054));
						text = text.Replace(StringDecoder.Decode(43662), StringDecoder.Decode(43070));
						text = text.Replace(StringDecoder.Decode(43673), StringDecoder.Decode(43086));
						text = text.Replace(StringDecoder.Decode(43684), "");
						text = text.Replace(StringDecoder.Decode(43695), StringDecoder.Decode(43118));
						text = text.Replace(StringDecoder.Decode(43706), StringDecoder.Decode(43134));
						text = text.Replace(StringDecoder.Decode(43717), StringDecoder.Decode(43150));
						text = text.Replace(StringDecoder.Decode(43728), StringDecoder.Decode(43166));
						text = text.Replace(StringDecoder.Decode(43739), StringDecoder.Decode(43182));
						text = text.Replace(StringDecoder.Decode(43750), StringDecoder.Decode(43230));
						// A run of pure deletions begins. Within the run, order matters only where
						// removing one piece brings together text that forms another pattern in
						// the run.
						text = text.Replace(StringDecoder.Decode(43761), "");
						text = text.Replace(StringDecoder.Decode(43772), "");
						text = text.Replace(StringDecoder.Decode(43783), "");
						text = text.Replace(StringDecoder.Decode(43794), "");
						text = text.Replace(StringDecoder.Decode(43805), "");
						text = text.Replace(StringDecoder.Decode(43816), "");
						text = text.Replace(StringDecoder.Decode(43827), "");
						// Breaks the run of deletions: the pattern is replaced with Decode(41876),
						// the first set's replacement for Decode(41863).
						text = text.Replace(StringDecoder.Decode(43838), StringDecoder.Decode(41876));
						text = text.Replace(StringDecoder.Decode(43849), "");
						text = text.Replace(StringDecoder.Decode(43860), "");
						text = text.Replace(StringDecoder.Decode(43871), StringDecoder.Decode(16148));
						text = text.Replace(StringDecoder.Decode(43882), "");
						text = text.Replace(StringDecoder.Decode(43893), "");
						text = text.Replace(StringDecoder.Decode(43904), "");
						text = text.Replace(StringDecoder.Decode(43915), "");
						text = text.Replace(StringDecoder.Decode(43926), "");
						text = text.Replace(StringDecoder.Decode(43937), "");
						text = text.Replace(StringDecoder.Decode(43948), "");
						text = text.Replace(StringDecoder.Decode(43959), "");
						text = text.Replace(StringDecoder.Decode(43970), "");
						// Writes Decode(42129), which is also the first set's output for
						// Decode(42116).
						text = text.Replace(StringDecoder.Decode(43981), StringDecoder.Decode(42129));
						text = text.Replace(StringDecoder.Decode(43992), "");
						text = text.Replace(StringDecoder.Decode(44003), "");
						text = text.Replace(StringDecoder.Decode(44014), "");
						text = text.Replace(StringDecoder.Decode(44025), StringDecoder.Decode(44036));
						text = text.Replace(StringDecoder.Decode(44039), StringDecoder.Decode(6128));
						text = text.Replace(StringDecoder.Decode(44050), StringDecoder.Decode(44061));
						text = text.Replace(StringDecoder.Decode(44064), StringDecoder.Decode(44075));
						// Writes Decode(6131), which the first set treats as a pattern in its
						// final step. It stays in the text unless a later call runs the first set.
						text = text.Replace(StringDecoder.Decode(44078), StringDecoder.Decode(6131));
						text = text.Replace(StringDecoder.Decode(44089), StringDecoder.Decode(44100));
						text = text.Replace(StringDecoder.Decode(44105), StringDecoder.Decode(44116));
						text = text.Replace(StringDecoder.Decode(44119), StringDecoder.Decode(36953));
						text = text.Replace(StringDecoder.Decode(44130), StringDecoder.Decode(44141));
						text = text.Replace(StringDecoder.Decode(44144), StringDecoder.Decode(44155));
						text = text.Replace(StringDecoder.Decode(44158), StringDecoder.Decode(44169));
						// This writes this set's own marker from line 130. After this step, a
						// second call on the same text passes that check wherever the marker lands.
						text = text.Replace(StringDecoder.Decode(44172), StringDecoder.Decode(37185));
						text = text.Replace(StringDecoder.Decode(44183), StringDecoder.Decode(39541));
						text = text.Replace(StringDecoder.Decode(44194), StringDecoder.Decode(36956));
						text = text.Replace(StringDecoder.Decode(44205), StringDecoder.Decode(37285));
						// Writes Decode(41703), the marker the first set's gate looks for. A later
						// call reaches that gate only if a first-test marker also occurs, so this
						// output alone does not switch sets.
						text = text.Replace(StringDecoder.Decode(44216), StringDecoder.Decode(41703));
						text = text.Replace(StringDecoder.Decode(44227), StringDecoder.Decode(37132));
						text = text.Replace(StringDecoder.Decode(44238), StringDecoder.Decode(44249));
						text = text.Replace(StringDecoder.Decode(44252), StringDecoder.Decode(44263));
						text = text.Replace(StringDecoder.Decode(44266), StringDecoder.Decode(44277));
						// Deletes every Decode(44280), possibly joining neighbouring text for the
						// steps below.
						text = text.Replace(StringDecoder.Decode(44280), "");
						text = text.Replace(StringDecoder.Decode(44291), StringDecoder.Decode(44302));
						text = text.Replace(StringDecoder.Decode(44305), StringDecoder.Decode(44316));
						// Writes Decode(42241), the first set's replacement for Decode(42228).
						text = text.Replace(StringDecoder.Decode(44319), StringDecoder.Decode(42241));
						text = text.Replace(StringDecoder.Decode(44330), StringDecoder.Decode(44341));
						text = text.Replace(StringDecoder.Decode(44344), StringDecoder.Decode(44355));
						text = text.Replace(StringDecoder.Decode(44358), StringDecoder.Decode(44369));
						text = text.Replace(StringDecoder.Decode(44372), StringDecoder.Decode(44383));
						text = text.Replace(StringDecoder.Decode(44386), StringDecoder.Decode(44397));
						text = text.Replace(StringDecoder.Decode(44400), StringDecoder.Decode(42433));
						// Repeats an earlier step of this set with the same Decode(43574) pattern
						// and Decode(42942) value. The earlier pass already replaced every
						// occurrence, so this one changes the text only if the steps in between
						// created new occurrences.
						text = text.Replace(StringDecoder.Decode(43574), StringDecoder.Decode(42942));
						text = text.Replace(StringDecoder.Decode(44411), StringDecoder.Decode(44422));
						text = text.Replace(StringDecoder.Decode(44425), StringDecoder.Decode(44436));
						text = text.Replace(StringDecoder.Decode(44439), StringDecoder.Decode(44450));
						text = text.Replace(StringDecoder.Decode(44453), StringDecoder.Decode(44464));
						text = text.Replace(StringDecoder.Decode(44467), StringDecoder.Decode(44478));
						text = text.Replace(StringDecoder.Decode(44481), StringDecoder.Decode(44492));
						text = text.Replace(StringDecoder.Decode(44495), StringDecoder.Decode(44506));
						text = text.Replace(StringDecoder.Decode(44509), StringDecoder.Decode(44520));
						text = text.Replace(StringDecoder.Decode(44523), StringDecoder.Decode(44534));
						text = text.Replace(StringDecoder.Decode(44537), StringDecoder.Decode(44548));
						text = text.Replace(StringDecoder.Decode(44551), StringDecoder.Decode(42686));
						text = text.Replace(StringDecoder.Decode(44562), StringDecoder.Decode(44573));
						// Repeats an earlier step with Decode(44291) and Decode(44302), under the
						// same rule: it finds only matches produced by steps after the first pass.
						text = text.Replace(StringDecoder.Decode(44291), StringDecoder.Decode(44302));
					}
				}
			}
			catch
			{
			}
		}
	}
}
