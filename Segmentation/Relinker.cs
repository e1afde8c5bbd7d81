using System;

namespace Segmentation
{
    public class Relinker
    {
        int[] childCount;
        Pyramid pyramid;
        Builder builder;
        Linker linker;

        public Relinker(Builder builder, Linker linker)
        {
            this.builder = builder;
            this.linker = linker;
            pyramid = builder.pyramid;
        }

        public void Dispose() { childCount = null; pyramid = null; builder = null; linker = null; }

        // Lets each node of the level move to the parent of a neighbouring node whose colour is closer
        // to its own than its present parent's, where the Linker would link the two (the similarity of
        // their edge, edge value and colour, within its threshold for the level), never leaving a parent
        // without children; then brings the parents' area, colour and child lists up to date for BuildEdges.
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
                double bestDistance = builder.ColorDistance(3 * i, 3 * parent);

                int edge = 2 * pyramid.edgeMap[i];
                while ((edge < 2 * edgeOffsetNext) && (pyramid.edgePair[edge] == i))
                {
                    Closer(i, edge, pyramid.edgePair[edge + 1], ref best, ref bestDistance);
                    edge += 2;
                }
                for (int revEdge = pyramid.edgeReverseMap[i]; revEdge < pyramid.edgeReverseMap[i + 1]; revEdge++)
                {
                    edge = 2 * pyramid.edgeReverse[revEdge];
                    Closer(i, edge, pyramid.edgePair[edge], ref best, ref bestDistance);
                }

                if (best != parent)
                {
                    pyramid.pixelParent[i] = best;
                    childCount[parent - offsetNext]--;
                    childCount[best - offsetNext]++;
                }
            }

            builder.BuildPixels(level + 1);
            return true;
        }

        private void Closer(int node, int edge, int neighbour, ref int best, ref double bestDistance)
        {
            int parent = pyramid.pixelParent[neighbour];
            if ((parent != best) && (linker.Similarity(edge) <= linker.threshold))
            {
                double distance = builder.ColorDistance(3 * node, 3 * parent);
                if (distance < bestDistance)
                {
                    best = parent;
                    bestDistance = distance;
                }
            }
        }
    }
}
