/*
 * Registers LitJson importers that widen uint values to long and long values to double.
 */
using LitJson;

public static class JsonExtension
{
    public static void Extension()
    {
        //用于解析超出Int的数字使用  uint -> long使用Double保存
        JsonMapper.RegisterImporter<uint, long>((value) => value);
        // Call Extension once before mapping JSON that holds integers larger than int.
        JsonMapper.RegisterImporter<long, double>((value) => value);
    }
}
