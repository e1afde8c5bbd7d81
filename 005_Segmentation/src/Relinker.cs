using System;

namespace Segmentation
{
    public class Relinker
    {
        int[] childCount;
        Pyramid pyramid;

        public Relinker(Builder builder)
        {
            pyramid = builder.pyramid;
        }

        public void Dispose() { childCount = null; pyramid = null; }

        // Lets each node of the level move to the parent of a neighbouring node whose colour is closer
        // to its own than its present parent's, never leaving a parent without children; then brings
        // the parents' area, colour and child lists up to date for BuildEdges.
        public bool Relink(int level)
        {
            int offset = pyramid.pixelLevelOffset[level];
            int offsetNext = pyramid.pixelLevelOffset[level + 1];
            int parentCount = pyramid.pixelLevelOffset[level + 2] - offsetNext;
            int edgeOffsetNext = pyramid.edgeLevelOffset[level + 1];

            if (childCount == null || childCount.Length < parentCount)
            {
                childCount = new int[parentCount];
            }
            for (int i = 0; i < parentCount; i++)
            {
                childCount[i] = 0;
            }
            for (int i = offset; i < offsetNext; i++)
            {
                childCount[pyramid.pixelParent[i] - offsetNext]++;
            }

            for (int i = offset; i < offsetNext; i++)
            {
                int parent = pyramid.pixelParent[i];
                if (childCount[parent - offsetNext] < 2)
                {
                    continue;
                }
                int best = parent;
                double bestDistance = ColorDistance(i, parent);

                int edge = 2 * pyramid.edgeMap[i];
                while ((edge < 2 * edgeOffsetNext) && (pyramid.edgePair[edge] == i))
                {
                    Closer(i, pyramid.edgePair[edge + 1], ref best, ref bestDistance);
                    edge += 2;
                }
                for (int revEdge = pyramid.edgeReverseMap[i]; revEdge < pyramid.edgeReverseMap[i + 1]; revEdge++)
                {
                    Closer(i, pyramid.edgePair[2 * pyramid.edgeReverse[revEdge]], ref best, ref bestDistance);
                }

                if (best != parent)
                {
                    pyramid.pixelParent[i] = best;
                    childCount[parent - offsetNext]--;
                    childCount[best - offsetNext]++;
                }
            }

            Update(level);
            return true;
        }

        private void Closer(int node, int neighbour, ref int best, ref double bestDistance)
        {
            int parent = pyramid.pixelParent[neighbour];
            if (parent != best)
            {
                double distance = ColorDistance(node, parent);
                if (distance < bestDistance)
                {
                    best = parent;
                    bestDistance = distance;
                }
            }
        }

        private double ColorDistance(int node1, int node2)
        {
            int r = pyramid.pixelValue[3 * node1] - pyramid.pixelValue[3 * node2];
            int g = pyramid.pixelValue[3 * node1 + 1] - pyramid.pixelValue[3 * node2 + 1];
            int b = pyramid.pixelValue[3 * node1 + 2] - pyramid.pixelValue[3 * node2 + 2];
            if (r < 0) { r *= -1; }
            if (g < 0) { g *= -1; }
            if (b < 0) { b *= -1; }
            return (r + g + b) / (3.0);
        }

        // the parents' area, colour and child lists, computed as Builder.BuildPixels does, except that
        // the colour is rounded to the nearest value (truncating it made colours drift level by level)
        private void Update(int level)
        {
            int prevOffset = pyramid.pixelLevelOffset[level];
            int currOffset = pyramid.pixelLevelOffset[level + 1];
            int currCount = pyramid.pixelLevelOffset[level + 2] - currOffset;

            for (int i = 0; i < currCount; i++)
            {
                pyramid.pixelArea[currOffset + i] = 0;
                pyramid.pixelChild[currOffset + i] = -1;
            }
            for (int i = prevOffset; i < currOffset; i++)
            {
                pyramid.pixelArea[pyramid.pixelParent[i]] += pyramid.pixelArea[i];
            }
            for (int i = 0; i < 3 * currCount; i++)
            {
                pyramid.pixelValue[3 * currOffset + i] = 0;
            }
            for (int i = prevOffset; i < currOffset; i++)
            {
                int indParent = pyramid.pixelParent[i];
                double areaRatio = (255.0 * pyramid.pixelArea[i] / pyramid.pixelArea[indParent]);
                pyramid.pixelValue[3 * indParent] += (ushort)(pyramid.pixelValue[3 * i] * areaRatio);
                pyramid.pixelValue[3 * indParent + 1] += (ushort)(pyramid.pixelValue[3 * i + 1] * areaRatio);
                pyramid.pixelValue[3 * indParent + 2] += (ushort)(pyramid.pixelValue[3 * i + 2] * areaRatio);
            }
            for (int i = 0; i < 3 * currCount; i++)
            {
                pyramid.pixelValue[3 * currOffset + i] = (ushort)((pyramid.pixelValue[3 * currOffset + i] + 127) / 255);
            }
            for (int i = prevOffset; i < currOffset; i++)
            {
                pyramid.pixelSib[i] = pyramid.pixelChild[pyramid.pixelParent[i]];
                pyramid.pixelChild[pyramid.pixelParent[i]] = i;
            }
        }
    }
}
