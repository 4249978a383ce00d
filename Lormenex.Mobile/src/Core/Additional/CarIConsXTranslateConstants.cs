/*
 * Computes a horizontal offset that centres a car icon inside a slot of IMAGE_WIDTH units. A
 * single instance is created on the first GetInstance call, and its constructor fills a static
 * table that maps car type codes to icon widths. GetXTranslate looks up a code and returns half
 * the gap between the slot width and that icon's width. Codes not in the table get an offset of 0.
 */
using System.Collections.Concurrent;

namespace Lormenex.Mobile.Core.Additional;

public class CarIconsXTranslateConstants
{
    private static CarIconsXTranslateConstants _instance;
    /// <summary>
    /// Reference slot width that every table width is measured against.
    /// </summary>
    private static int IMAGE_WIDTH = 70;
    private static int IMAGE_HEIGTH = 30;
    /// <summary>
    /// Keys are car type codes and values are icon widths in the same units as IMAGE_WIDTH. The
    /// table is static, so all instances share one copy.
    /// </summary>
    private static ConcurrentDictionary<int, int> _imagesWidth = new ConcurrentDictionary<int, int>();

    /// <summary>
    /// Private, so the table is filled only through GetInstance. TryAdd leaves an existing entry
    /// unchanged, so each code keeps the first width added for it.
    /// </summary>
    private CarIconsXTranslateConstants()
	{
        _imagesWidth.TryAdd(0, 43);
        _imagesWidth.TryAdd(1, 43);
        _imagesWidth.TryAdd(2, 58);
        _imagesWidth.TryAdd(100, 39);
        _imagesWidth.TryAdd(101, 39);
        _imagesWidth.TryAdd(102, 39);
        _imagesWidth.TryAdd(103, 45);
        _imagesWidth.TryAdd(104, 43);
        _imagesWidth.TryAdd(105, 45);
        _imagesWidth.TryAdd(106, 52);
        _imagesWidth.TryAdd(107, 45);
        _imagesWidth.TryAdd(108, 45);
        _imagesWidth.TryAdd(109, 45);
        _imagesWidth.TryAdd(110, 43);
        _imagesWidth.TryAdd(111, 56);
        _imagesWidth.TryAdd(112, 56);
        _imagesWidth.TryAdd(200, 58);
        _imagesWidth.TryAdd(201, 58);
        _imagesWidth.TryAdd(202, 58);
        _imagesWidth.TryAdd(203, 58);
        _imagesWidth.TryAdd(204, 52);
        _imagesWidth.TryAdd(205, 52);
        _imagesWidth.TryAdd(206, 52);
        _imagesWidth.TryAdd(207, 45);
        _imagesWidth.TryAdd(208, 56);
        _imagesWidth.TryAdd(209, 43);
        _imagesWidth.TryAdd(210, 70);
        _imagesWidth.TryAdd(300, 70);
        _imagesWidth.TryAdd(301, 58);
        _imagesWidth.TryAdd(302, 70);
        _imagesWidth.TryAdd(303, 45);
        _imagesWidth.TryAdd(304, 70);
        _imagesWidth.TryAdd(305, 70);
        _imagesWidth.TryAdd(306, 56);
        _imagesWidth.TryAdd(307, 70);
        _imagesWidth.TryAdd(308, 52);
        _imagesWidth.TryAdd(309, 70);
        _imagesWidth.TryAdd(310, 39);
        _imagesWidth.TryAdd(311, 58);
        _imagesWidth.TryAdd(312, 70);
        _imagesWidth.TryAdd(313, 56);
        _imagesWidth.TryAdd(314, 39);
        _imagesWidth.TryAdd(315, 70);
        _imagesWidth.TryAdd(316, 52);
        _imagesWidth.TryAdd(317, 70);
        _imagesWidth.TryAdd(318, 58);
        _imagesWidth.TryAdd(319, 70);
        _imagesWidth.TryAdd(320, 56);
        _imagesWidth.TryAdd(321, 56);
        _imagesWidth.TryAdd(322, 56);
        _imagesWidth.TryAdd(323, 56);
        _imagesWidth.TryAdd(324, 56);
        _imagesWidth.TryAdd(325, 56);
        _imagesWidth.TryAdd(326, 70);
        _imagesWidth.TryAdd(327, 52);
        _imagesWidth.TryAdd(328, 70);
        _imagesWidth.TryAdd(329, 58);
        _imagesWidth.TryAdd(330, 58);
        _imagesWidth.TryAdd(331, 70);
        _imagesWidth.TryAdd(332, 56);
        _imagesWidth.TryAdd(333, 52);
        _imagesWidth.TryAdd(334, 45);
        _imagesWidth.TryAdd(335, 58);
        _imagesWidth.TryAdd(336, 70);
        _imagesWidth.TryAdd(337, 56);
        _imagesWidth.TryAdd(338, 56);
        _imagesWidth.TryAdd(339, 70);
        _imagesWidth.TryAdd(340, 56);
        _imagesWidth.TryAdd(341, 70);
        _imagesWidth.TryAdd(400, 70);
        _imagesWidth.TryAdd(401, 70);
        _imagesWidth.TryAdd(410, 70);
        _imagesWidth.TryAdd(411, 70);
        _imagesWidth.TryAdd(412, 70);
        _imagesWidth.TryAdd(501, 70);
        _imagesWidth.TryAdd(502, 70);
        _imagesWidth.TryAdd(600, 52);
        _imagesWidth.TryAdd(601, 52);
        _imagesWidth.TryAdd(602, 58);
        _imagesWidth.TryAdd(603, 58);
        _imagesWidth.TryAdd(604, 70);
        _imagesWidth.TryAdd(701, 43);
        _imagesWidth.TryAdd(702, 70);
        _imagesWidth.TryAdd(703, 70);
        _imagesWidth.TryAdd(801, 39);
        _imagesWidth.TryAdd(802, 70);
        _imagesWidth.TryAdd(901, 39);
        _imagesWidth.TryAdd(902, 39);
        _imagesWidth.TryAdd(903, 70);
        _imagesWidth.TryAdd(904, 43);
        _imagesWidth.TryAdd(1000, 70);
        _imagesWidth.TryAdd(1001, 45);
        _imagesWidth.TryAdd(1002, 58);
        _imagesWidth.TryAdd(1003, 58);
        _imagesWidth.TryAdd(1100, 70);
        _imagesWidth.TryAdd(1101, 70);
        _imagesWidth.TryAdd(1102, 70);
        _imagesWidth.TryAdd(1103, 70);
        _imagesWidth.TryAdd(1104, 70);
        _imagesWidth.TryAdd(1105, 70);
        _imagesWidth.TryAdd(1106, 70);
    }
    /// <summary>
    /// Creates the instance on the first call and returns that same object on later calls.
    /// </summary>
    public static CarIconsXTranslateConstants GetInstance()
    {
        if (_instance == null)
        {
            _instance = new CarIconsXTranslateConstants();
        }
        return _instance;
    }

    /// <summary>
    /// Needs an instance from GetInstance so the table is filled before lookups.
    /// </summary>
    public int GetXTranslate(int carType)
    {
        // Codes with no width entry get no shift.
        if (!_imagesWidth.ContainsKey(carType)) return 0;
        // Integer division truncates. Type 100 (width 39) gives |70 - 39| / 2 = 31 / 2 = 15. Type
        // 2 (width 58) gives 12 / 2 = 6. Any width of 70 gives 0. Math.Abs keeps the offset
        // positive even for a width above 70.
        var translateByX = Math.Abs(IMAGE_WIDTH - _imagesWidth.GetValueOrDefault(carType)) / 2;
        return translateByX;
    }

}
