namespace SynoDor.DataMatrix;

/// <summary>
/// The ECC 200 symbol sizes, named rows x columns: the square sizes, then the rectangular ones.
/// Saved in documents as the int value, so the values must never change.
/// </summary>
internal enum DataMatrixSize
{
    Size10x10 = 0,
    Size12x12 = 1,
    Size14x14 = 2,
    Size16x16 = 3,
    Size18x18 = 4,
    Size20x20 = 5,
    Size22x22 = 6,
    Size24x24 = 7,
    Size26x26 = 8,
    Size32x32 = 9,
    Size36x36 = 10,
    Size40x40 = 11,
    Size44x44 = 12,
    Size48x48 = 13,
    Size52x52 = 14,
    Size64x64 = 15,
    Size72x72 = 16,
    Size80x80 = 17,
    Size88x88 = 18,
    Size96x96 = 19,
    Size104x104 = 20,
    Size120x120 = 21,
    Size132x132 = 22,
    Size144x144 = 23,
    Size8x18 = 24,
    Size8x32 = 25,
    Size12x26 = 26,
    Size12x36 = 27,
    Size16x36 = 28,
    Size16x48 = 29,
}
