/*
 * Validates and normalises EAN-8 text and turns it into a bar-width pattern. FixBarcodeData can
 * append or overwrite the eighth digit with the value from CheckDigit(7). CheckValid applies the
 * same rules to decide whether the text is acceptable. BuildPattern reads exactly eight digits: a
 * start guard, four digits from PatternsA, MiddleBars, four digits from PatternsC, then a stop
 * guard.
 */
using System.Collections.Generic;
using System.Text;

namespace SynoDor;

internal class Ean8 : AUpcEanSymbologyBase {

   //
   // properties
   //
   public override SymbologyInfo SymbologyInfo => new SymbologyInfo(
      new List<string> { 
         "EAN-8",
         "Valid Characters:|0-9", 
            "Number of Characters:|8", 
            "Check Digit:|Required, as 8th digit",
            "Enter 7 digits to have the check digit added automatically.",
            "Incorrect check digits are corrected automatically.",
            "Does not support an Add-On.",
      }
   );

   public override bool SupportsAddOn => false;

   public override int NumOutsideDigits => 0;

   public override double SpaceBetweenLeftDigitAndBarcode => 0;

   public override double SpaceBetweenRightDigitAndBarcode => 0;

   /// <summary>
   /// The eight digits are printed as two centred groups of four: the first under the 4–31 span and
   /// the second under the 36–63 span.
   /// </summary>
   readonly DigitPosition[] _digitPositionsFromTo = new DigitPosition[]{
      new DigitPosition
         { Left = 4, Right = 31, NumDigits = 4, Alignment = 'C', DigitSize = 'N' },
      new DigitPosition
         { Left = 36, Right = 63, NumDigits = 4, Alignment = 'C', DigitSize = 'N' },
   };

   protected override int[] LongBarPositions => new int[] { 0, 2, 20, 22, 40, 42 };
   public override DigitPosition[] DigitPositionsFromTo => _digitPositionsFromTo;
   public override double StartPositionOfAddOn => 0;
   public override string DefaultBarcode => "00000000";
   public override double DefaultBarcodeHeight => 76.80000000000001;




   //
   // constructors and copier
   //
   public Ean8(ABarcodeObject bc) : base(bc) {}

   Ean8(Ean8 copyFrom, ABarcodeObject bc) : base(copyFrom, bc) { }

   public Ean8(SynoDor.Serialization.DbSerializeItemProperties info) : base(info) {}
   
   /// <summary>
   /// Uses the private copy constructor so the copy is attached to the given barcode object.
   /// </summary>
   public override ASymbologyBase DeepCopy(ABarcodeObject bc) => new Ean8(this, bc);



   //
   // required overrides
   //

   /// <summary>
   /// user can type more than 8 Digits if ...
   ///    1) they want the barcode to wrap onto 2 lines - good
   ///    2) they want to use the editor - bad
   ///    3) they want to make a csv file with all the UPC numbers - meh
   /// </summary>
   protected override void FixBarcodeData() {
      int len = TheBarcodeData.DisplayText.Length;
      // && binds tighter than ||, so this reads (7 digits and adding allowed) or (8 digits and
      // fixing allowed); "1234567" keeps its seven digits and gains the check digit.
      if (len == 7 && AddCheckDigitIfMissing || (len == 8 && FixCheckDigitIfIncorrect)) {
         TheBarcodeData.SetTo(TheBarcodeData.DisplayText.Substring(0, 7) + CheckDigit(7), false);
      }
   }

   public override bool CheckValid() {
      if (!MyMath.HasOnlyDigits(TheBarcodeData.DisplayText))
         return false;
      if (TheBarcodeData.DisplayText.Length == 7 && AddCheckDigitIfMissing)
         return true;
      if (TheBarcodeData.DisplayText.Length != 8)
         return false;
      if (FixCheckDigitIfIncorrect)
         return true;
      // With correction off, an eight-digit text passes only when its last character equals the
      // first character of CheckDigit(7).
      if (TheBarcodeData.DisplayText[7] == CheckDigit(7)[0])
         return true;
      return false;

   }

   /// <summary>
   /// The text must hold at least eight digits, because d[0] through d[7] are indexed directly.
   /// </summary>
   protected override string BuildPattern() {
      var d = TheBarcodeData.DisplayText;
      StringBuilder pat = new();

      //1) Start Pattern
      pat.Append("111");

      //2) Numbers before the center
      for(int i = 0; i < 4; i++) {
         pat.Append(PatternsA[MyMath.ToDigit(d[i])]);
      }

      //3) Center Pattern
      pat.Append(MiddleBars);

      //4) Numbers after the center
      for(int i = 4; i < 8; i++)
         pat.Append(PatternsC[MyMath.ToDigit(d[i])]);
      
      //5) Stop Pattern
      pat.Append("111");
      return pat.ToString();
   }
}
