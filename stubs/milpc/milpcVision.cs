// Stand-in for the tracking SDK's native library milpc: what the tracker sees. A picture is decoded
// with StbImageSharp and compared with others reduced to a small grey grid; QR codes and barcodes
// are read from it with ZXing.Net. Pictures are compared whole: a page is found only when the camera
// picture is the page itself, not a page drawn small inside a larger picture.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageSharp;
using ZXing;

/// <summary>
/// A decoded picture: its pixels, from which codes are read, and a grey grid, which is matched.
/// </summary>
internal sealed class milpcPicture {
  /// <summary>
  /// Side of the grey grid two pictures are compared at.
  /// </summary>
  internal const int Side = 16;
  /// <summary>
  /// Largest mean grey difference (of 255) at which two pictures still match.
  /// </summary>
  internal const float MatchThreshold = 24f;
  // Side of the grey grid kept of each picture, from which a part of it is reduced to Side.
  private const int Fine = Side * 4;

  internal int Width, Height;
  /// <summary>
  /// RGBA, top row first.
  /// </summary>
  internal byte[] Pixels;
  private float[] fine;

  /// <summary>
  /// The picture in the file; null when there is no file or no picture in it.
  /// </summary>
  internal static milpcPicture Load(string path) {
    ImageResult image;
    try {
      image = ImageResult.FromMemory(File.ReadAllBytes(path), ColorComponents.RedGreenBlueAlpha);
    } catch (Exception) {
      return null;
    }
    milpcPicture p = new milpcPicture { Width = image.Width, Height = image.Height, Pixels = image.Data };
    float[] grey = new float[p.Width * p.Height];
    for (int i = 0; i < grey.Length; i++) grey[i] = 0.299f * p.Pixels[i * 4] + 0.587f * p.Pixels[i * 4 + 1] + 0.114f * p.Pixels[i * 4 + 2];
    p.fine = Cells(grey, p.Width, 0, 0, p.Width, p.Height, Fine);
    return p;
  }

  /// <summary>
  /// The grey grid of a part of the picture, given as fractions of it from the top left.
  /// </summary>
  internal float[] Grey(float x, float y, float width, float height) {
    return Cells(fine, Fine, (int)(x * Fine), (int)(y * Fine), Math.Max(1, (int)(width * Fine)), Math.Max(1, (int)(height * Fine)), Side);
  }

  /// <summary>
  /// The target whose part matches the seen grey grid best: with the least mean grey difference,
  /// under MatchThreshold. Null when none does or nothing is seen.
  /// </summary>
  internal static milpcTarget Best(float[] seen, IEnumerable<milpcTarget> targets) {
    milpcTarget found = null;
    float best = MatchThreshold;
    if (seen == null) return null;
    foreach (milpcTarget t in targets) {
      if (t.Picture == null) continue;
      float[] grey = t.Picture.Grey(t.X, t.Y, t.Width, t.Height);
      float sum = 0f;
      for (int i = 0; i < grey.Length; i++) sum += Math.Abs(grey[i] - seen[i]);
      if (sum / grey.Length < best) {
        best = sum / grey.Length;
        found = t;
      }
    }
    return found;
  }

  /// <summary>
  /// The text of the code in the picture, read with ZXing.Net from the decoded pixels (qr tells a
  /// QR code from a barcode); null when there is none.
  /// </summary>
  internal string Code(out bool qr) {
    Result result = new BarcodeReaderGeneric().Decode(new RGBLuminanceSource(Pixels, Width, Height, RGBLuminanceSource.BitmapFormat.RGBA32));
    qr = result != null && result.BarcodeFormat == BarcodeFormat.QR_CODE;
    return result == null ? null : result.Text;
  }

  // The mean of each cell of a side x side grid laid over the w x h region at (x, y) of a grid of
  // values `stride` wide; a cell smaller than one value takes the value under it.
  private static float[] Cells(float[] values, int stride, int x, int y, int w, int h, int side) {
    float[] cells = new float[side * side];
    for (int cy = 0; cy < side; cy++) {
      int y0 = y + cy * h / side, y1 = Math.Max(y0 + 1, y + (cy + 1) * h / side);
      for (int cx = 0; cx < side; cx++) {
        int x0 = x + cx * w / side, x1 = Math.Max(x0 + 1, x + (cx + 1) * w / side);
        float sum = 0f;
        for (int vy = y0; vy < y1; vy++) {
          for (int vx = x0; vx < x1; vx++) sum += values[vy * stride + vx];
        }
        cells[cy * side + cx] = sum / ((x1 - x0) * (y1 - y0));
      }
    }
    return cells;
  }
}

/// <summary>
/// What the tracker looks for: a part of a registered picture (fractions of it from the top left),
/// with the page index and cube face it reports.
/// </summary>
internal sealed class milpcTarget {
  internal milpcPicture Picture;
  internal float X, Y, Width = 1f, Height = 1f;
  internal int PageIdx, CubeFaceIdx = -1;
}
