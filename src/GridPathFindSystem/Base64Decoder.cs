/// <summary>
/// Converts Base64 text to bytes and reads them as UTF-16 little-endian text; the other helpers
/// return fixed values or do nothing.
/// </summary>
internal class Base64Decoder {
    internal static void SetFlag(bool value) {
    }
    internal static string DecodeBase64(string encoded) {
        // Malformed Base64 throws FormatException; null throws ArgumentNullException.
        byte[] bytes = System.Convert.FromBase64String(encoded);
        string decoded = System.Text.Encoding.Unicode.GetString(bytes, 0, bytes.Length);
        return decoded;
    }
    internal static int GetZero() {
        return 0;
    }
    internal static object GetNull() {
        return null;
    }
    internal static void DoNothing() {
    }
}
