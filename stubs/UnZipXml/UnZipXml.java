// Stand-in for the outside UnZipXml.dll tool (a jar under a .dll name): prints an Android binary
// XML file, such as the AndroidManifest.xml of an APK, as text XML on standard output.
import java.io.PrintStream;
import java.nio.ByteBuffer;
import java.nio.ByteOrder;
import java.nio.charset.StandardCharsets;
import java.nio.file.Files;
import java.nio.file.Paths;
import java.util.ArrayList;
import java.util.HashMap;
import java.util.List;
import java.util.Map;

public class UnZipXml {
    static final int STRING_POOL = 0x0001, START_NAMESPACE = 0x0100, START_ELEMENT = 0x0102,
            END_ELEMENT = 0x0103;

    public static void main(String[] args) throws Exception {
        ByteBuffer b = ByteBuffer.wrap(Files.readAllBytes(Paths.get(args[0]))).order(ByteOrder.LITTLE_ENDIAN);
        PrintStream out = new PrintStream(System.out, true, "UTF-8");
        out.print(toXml(b));
    }

    static String toXml(ByteBuffer b) {
        StringBuilder sb = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n");
        String[] strings = new String[0];
        Map<String, String> prefixes = new HashMap<>();
        List<String> declarations = new ArrayList<>();
        int depth = 0;
        // Chunks follow the file's own header: type, header size and size, then their body.
        for (int pos = b.getShort(2) & 0xffff; pos < b.limit(); pos += b.getInt(pos + 4)) {
            int type = b.getShort(pos) & 0xffff;
            if (type == STRING_POOL) {
                strings = readStrings(b, pos);
            } else if (type == START_NAMESPACE) {
                String prefix = strings[b.getInt(pos + 16)], uri = strings[b.getInt(pos + 20)];
                prefixes.put(uri, prefix);
                declarations.add(" xmlns:" + prefix + "=\"" + escape(uri) + "\"");
            } else if (type == START_ELEMENT) {
                sb.append("  ".repeat(depth++)).append('<').append(strings[b.getInt(pos + 20)]);
                for (String d : declarations) {
                    sb.append(d);
                }
                declarations.clear();
                int attr = pos + (b.getShort(pos + 2) & 0xffff) + (b.getShort(pos + 24) & 0xffff);
                int attrSize = b.getShort(pos + 26) & 0xffff, count = b.getShort(pos + 28) & 0xffff;
                for (int i = 0; i < count; i++, attr += attrSize) {
                    int ns = b.getInt(attr);
                    sb.append(' ');
                    if (ns != -1) {
                        sb.append(prefixes.get(strings[ns])).append(':');
                    }
                    sb.append(strings[b.getInt(attr + 4)]).append("=\"")
                      .append(escape(value(strings, b.getInt(attr + 8), b.get(attr + 15) & 0xff, b.getInt(attr + 16))))
                      .append('"');
                }
                sb.append(">\n");
            } else if (type == END_ELEMENT) {
                sb.append("  ".repeat(--depth)).append("</").append(strings[b.getInt(pos + 20)]).append(">\n");
            }
            // The resource-id map and namespace ends add nothing to the text.
        }
        return sb.toString();
    }

    /** The value of an attribute, by the type of its Res_value. */
    static String value(String[] strings, int raw, int type, int data) {
        switch (type) {
            case 0x01: return String.format("@%08x", data);
            case 0x03: return strings[data];
            case 0x10: return Integer.toString(data);
            case 0x11: return String.format("0x%08x", data);
            case 0x12: return data != 0 ? "true" : "false";
            default: return raw != -1 ? strings[raw] : String.format("0x%08x", data);
        }
    }

    /** The string pool: UTF-8 strings carry two lengths before their bytes, UTF-16 ones one. */
    static String[] readStrings(ByteBuffer b, int pos) {
        String[] strings = new String[b.getInt(pos + 8)];
        boolean utf8 = (b.getInt(pos + 16) & 0x100) != 0;
        int offsets = pos + (b.getShort(pos + 2) & 0xffff), start = pos + b.getInt(pos + 20);
        for (int i = 0; i < strings.length; i++) {
            int p = start + b.getInt(offsets + i * 4);
            if (utf8) {
                p += (b.get(p) & 0x80) != 0 ? 2 : 1;
                int len = b.get(p) & 0xff;
                if ((len & 0x80) != 0) {
                    len = ((len & 0x7f) << 8) | (b.get(p + 1) & 0xff);
                    p++;
                }
                strings[i] = new String(b.array(), p + 1, len, StandardCharsets.UTF_8);
            } else {
                int len = b.getShort(p) & 0xffff;
                if ((len & 0x8000) != 0) {
                    len = ((len & 0x7fff) << 16) | (b.getShort(p + 2) & 0xffff);
                    p += 2;
                }
                strings[i] = new String(b.array(), p + 2, len * 2, StandardCharsets.UTF_16LE);
            }
        }
        return strings;
    }

    static String escape(String s) {
        return s.replace("&", "&amp;").replace("<", "&lt;").replace(">", "&gt;").replace("\"", "&quot;");
    }
}
