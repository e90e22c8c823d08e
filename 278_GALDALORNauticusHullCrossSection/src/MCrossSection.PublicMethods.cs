using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using System;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
  public partial class MCrossSection : MPilotObject
  {
    /// <summary>
    /// Returns the full breadth at height z from the outermost shell points on each side, or 0 when
    /// neither side has a shell point outside MConst.TOLERANCE.
    /// </summary>
    public double FindBreadthAtHeight(double z)
    {
      double nyh = 0.0;
      double ybroad = 0.0;
      double tmpy1 = 0.0;

      MPanel pp;
      MSegment pseg;

      FindOuterShellAtHeight(-1, true, z, out ybroad, out pp, out pseg);
      FindOuterShellAtHeight(1, true, z, out tmpy1, out pp, out pseg);

      // Port gives a negative y. With port at -8 and starboard at 7 the breadth is 15; a single
      // side found is mirrored, so port -8 alone gives 16.
      if (ybroad < 0.0 - MConst.TOLERANCE)
      {
        if (tmpy1 > MConst.TOLERANCE)
        {
          nyh = tmpy1 - ybroad;
        }
        else
        {
          nyh = 2.0 * System.Math.Abs(ybroad);
        }
      }
      else
      {
        // When port was not found its y stays 0 and only starboard counts, so starboard 7 gives
        // 14.
        if (tmpy1 > MConst.TOLERANCE)
        {
          nyh = 2.0 * tmpy1;
        }
      }
      return nyh;
    }

    /// <summary>
    /// Find most outer Shell x-section pos. Method returns True if success and false if no segment is found (could be one segment missing)
    /// </summary>
    /// <param name="SBport">1==starbord, -1==port and 0 gives most extreme value</param>
    /// <param name="mustBe">must be Shell-panel/Shell-segment</param>
    /// <param name="z">heigh from baseline</param>
    /// <param name="y">the position from the starbord centerline-level</param>
    /// <param name="panelFound">Found panel containing the segment</param>
    /// <param name="ppSeg">Segment</param>
    /// <returns></returns>
    public bool FindOuterShellAtHeight(int SBport, bool mustBe, double z, out double y, out MPanel panelFound, out MSegment ppSeg)
    {
      // The method walks every segment cut by height z and keeps the one farthest from the
      // centreline on the requested side.
      bool bRes = false;
      bool bWorking;
      MEnumLevel1 l1pos;
      MEnumLevel2 l2pos;
      double tmpY = 0.0;
      MPanel pp;
      MSegment seg = null;

      y = 0.0;
      panelFound = null;
      ppSeg = null;//current segment intersecting pos, height- maybe not interested in splits....
      pp = null;//remember last called pPanel ...
      do
      {
        // Passing back the last panel found makes the search resume after that panel, so the loop
        // visits each panel at most once and stops when none is left.
        bWorking = FindNextPanelAtHeight(0, z, ref tmpY, ref pp, ref seg);
        if (bWorking)
        {
          // y = 0 counts as starboard, so a point exactly on the centreline is never picked for
          // port.
          if (((SBport == -1) && (tmpY < 0.0)) || ((SBport == 1) && (tmpY >= 0.0)))
          {
            // y is on SBport a Port side and is correctly on port or sb side
            l1pos = seg.Level1Position;
            l2pos = seg.Level2Position;

            // With mustBe set, only outer shell segments without a level-2 position count.
            if ((!mustBe) || ((RLibMisc.isInOuterShell(l1pos)) && (l2pos == MEnumLevel2.Undefined)))
            {
              // y starts at 0, so a point exactly on the centreline is never taken even when it is
              // the only one.
              if (System.Math.Abs(tmpY) > System.Math.Abs(y))
              {
                // have an outer point 
                y = tmpY;
                panelFound = pp;
                ppSeg = seg;
                bRes = true;
              }
            }
          }
        }
      } while (bWorking);

      return bRes;
    }

    /// <summary>
    /// find the first straight panel seg intersecting with Height = z containing
    /// the furthest inner straight Panel-segment on a side
    /// </summary>
    /// <param name="SBport">1==starbord, -1==port 0 gives most extreme (==infinite) value</param>
    /// <param name="mustBe">does the found segment have to be a decksegment etc...</param>
    /// <param name="z">heigh over baseline</param>
    /// <param name="y">the position from the starbord centerline-level</param>
    /// <param name="panelFound">Found panel containing the segment</param>
    /// <param name="ppSeg">Segment</param>
    /// <returns></returns>
    public bool FindInnerSideAtHeight(int SBport, bool mustBe, double z, ref double y, ref MPanel panelFound, ref MSegment ppSeg)
    {
      // The method finds the outer shell first, then looks for the innermost segment lying more
      // than 0.1 inside it on the same side.
      bool bRes = false;
      bool bWorking;
      double tmpY = 0.0;
      double Ycurrbroad = 0.0;
      MPanel pp = null;
      MSegment pseg = null;

      // The start value is 1e6 toward the opposite side, so the first point inside the shell
      // passes the "tmpY < y" or "tmpY > y" test. With SBport 0 the start value is 0 and neither
      // branch of the side test can match.
      y = -1000000.0 * SBport;
      panelFound = null;
      ppSeg = null;
      // The outer point is searched without the shell restriction, so any outermost segment serves
      // as the reference.
      if (FindOuterShellAtHeight(SBport, false, z, out Ycurrbroad, out pp, out pseg))
      {
        // find innner coordinate
        pp = null;
        pseg = null;
        do
        {
          bWorking = FindNextPanelAtHeight(0, z, ref tmpY, ref pp, ref pseg);
          if (bWorking)
          {
            // The 0.1 margins keep the reference segment itself out, and each hit must move at
            // least 0.1 nearer the shell than the last one kept. Only hits on the requested side
            // count; y = 0 counts for both sides.
            if ((SBport == -1) && ((tmpY > Ycurrbroad + 0.1) && (tmpY < y - 0.1) && (tmpY <= 0.0)) ||
                 (SBport == 1) && ((tmpY < Ycurrbroad - 0.1) && (tmpY > y + 0.1) && (tmpY >= 0.0)))
            {
              // good so far at least trying
              if ((!mustBe) ||
                  ((mustBe) && (pseg.Level1Position == MEnumLevel1.hwbulkhd)))
              {
                y = tmpY;
                panelFound = pp;
                ppSeg = pseg;
                bRes = true;
              }
            }
          }
        } while (bWorking);
      }

      // Callers get y = 0 instead of the 1e6 start value when nothing was found.
      if (!bRes)
      {
        y = 0.0;
      }

      return bRes;
    }
    /// <summary>
    /// find next straight Panel-segment in the horizontal direction in order of XCrossPanels container
    /// </summary>
    /// <param name="level1Pos">position on side/bilge/deck...  or 0 for all</param>
    /// <param name="level">the horizontal level</param>
    /// <param name="directionP">direction: normally MEnumLineDirection.Horizontal</param>
    /// <param name="position">outgoing parameter giving the horizontal position of found segment</param>
    /// <param name="panelFound">Found panel </param>
    /// <param name="ppSeg">Segment</param>
    /// <returns></returns>
    public bool FindNextPanelAtLevel(MEnumLevel1 level1Pos, double level, MEnumLineDirection directionP, ref double position , ref MPanel panelFound , ref MSegment ppSeg)
    {
      // panelFound works in and out: pass null to start at the first panel, or the panel returned
      // last time to go on with the next one.
      bool bRes = false;
      int itm;
      int elements;
      int ii;
      int size;
      bool bExitLoops = false;
      double P1;
      double P2;
      MPanel pCrossPanel;
      MPanel pLastPanel;
      MSegment pCrossSeg;
      MNode pCrossNode1;
      MNode pCrossNode2;
      MPoint iPnt = new MPoint();
      MPoint iPntWas = new MPoint();

      // position stays 0 when nothing is found.
      position = 0.0; // position needed for cirxLine only

      pLastPanel = panelFound;
      panelFound = null;
      ppSeg = null;

      if (pLastPanel == null)
      {
        // if pLastPanel is not being used or cleared
        bExitLoops = true;
      }

      // The loop runs on a counter as well as the iterator, so it stops after GetItemsInContainer
      // panels however the iterator behaves.
      elements = _panels.GetItemsInContainer();

      MContainerIterator<MPanel> topomIter = _panels.InitIterator();
      itm = 1;
      while ((itm <= elements) && (panelFound == null))
      {
        pCrossPanel = topomIter.Current();
        if (bExitLoops)
        {
          MContainerIterator<MSegment> segmIter = pCrossPanel.Segments.InitIterator();
          size = pCrossPanel.Segments.GetItemsInContainer();
          ii = 0;
          while ((ii < size) && (panelFound == null))
          {
            // any other sides??
            pCrossSeg = segmIter.Current();
            if ((level1Pos == 0 || (pCrossSeg.Level1Position == level1Pos)))
            {
              pCrossNode1 = pCrossSeg.StartNode;
              pCrossNode2 = pCrossSeg.EndNode;

              if (directionP == MEnumLineDirection.Horizontal)
              {
                P1 = pCrossNode1.Z;
                P2 = pCrossNode2.Z;
              }
              else
              {
                P1 = pCrossNode1.Y;
                P2 = pCrossNode2.Y;
              }

              // A quick range check on the end coordinates is done before the exact cirxLine
              // intersection. Inclusive bounds let a level touching a node pass.
              if (MUtil.compare(level, ">=", System.Math.Min(P1, P2)) &&
                  MUtil.compare(level, "<=", System.Math.Max(P1, P2)))
              {
                // is between these nodes therefore it is a good seg
                // separate python solution is: gsnd geoelem list ;comp 0 list
                bRes = true;
                switch (pCrossSeg.cirxLine(directionP, level, ref iPnt, ref iPntWas))
                {
                  // These intersection results are skipped and the search goes on with the next
                  // segment.
                  case MEnumIntersect.CIRX0A:
                  case MEnumIntersect.CIRX0B:
                    break;
                  default:
                    if (directionP == MEnumLineDirection.Horizontal)
                    {
                      position = iPnt.Y;
                    }
                    else
                    {
                      position = iPnt.Z;
                    }
                    panelFound = pCrossPanel;
                    ppSeg = pCrossSeg;
                    break;
                }
              }
            }
            ii++; 
            segmIter++;
          }
        }
        else
        {
          // still waiting for pLastPanel
          if (pCrossPanel == pLastPanel)
          {
            bExitLoops = true;
          }
        }
        itm++;

        topomIter++;
      }
      if (panelFound == null)
      {
        bRes = false;
      }
      return bRes;
    }

    /// <summary>
    /// find next straight Panel-segment in the vertical direction in order of XCrossPanels container
    /// </summary>
    /// <param name="level1Pos">position on side/bilge/deck...  or 0 for all</param>
    /// <param name="z">the horizontal level</param>
    /// <param name="y">outgoing parameter giving the height of found segment</param>
    /// <param name="panelFound">Found panel </param>
    /// <param name="ppSeg">Segment</param>
    /// <returns></returns>
    public bool FindNextPanelAtHeight(MEnumLevel1 level1Pos,
                                    double z,
                                    ref double y,
                                    ref MPanel panelFound,
                                    ref MSegment ppSeg)
    {
      // This is the horizontal-only form of FindNextPanelAtLevel: z is a height and y returns the
      // crossing's horizontal position. The same resume rule applies through panelFound.
      bool bRes = false;
      int itm;
      int elements;
      int ii;
      int size;
      bool bExitLoops = false;
      double P1;
      double P2;
      MPanel pCrossPanel;
      MPanel pLastPanel;
      MSegment pCrossSeg;
      MNode pCrossNode;
      MNode pCrossNode2;
      MPoint iPnt = new MPoint();
      MPoint iPntWas = new MPoint();

      y = 0.0;

      pLastPanel = panelFound;
      panelFound = null;
      ppSeg = null;

      if (pLastPanel == null)
      {
        // if pLastPanel is not being used or cleared
        bExitLoops = true;
      }

      elements = _panels.GetItemsInContainer();

      MContainerIterator<MPanel> topomIter = _panels.InitIterator();
      itm = 1;
      while ((itm <= elements) && (panelFound == null))
      {
        pCrossPanel = topomIter.Current();
        if (bExitLoops)
        {
          MContainerIterator<MSegment> segmIter = pCrossPanel.Segments.InitIterator();
          size = pCrossPanel.Segments.GetItemsInContainer();
          ii = 0;
          while ((ii < size) && (panelFound == null))
          {
            pCrossSeg = segmIter.Current();
            if ((level1Pos == 0 || (pCrossSeg.Level1Position == level1Pos)))
            {

              pCrossNode = pCrossSeg.StartNode;
              pCrossNode2 = pCrossSeg.EndNode;

              P1 = pCrossNode.Z;
              P2 = pCrossNode2.Z;

              if (MUtil.compare(z, ">=", System.Math.Min(P1, P2)) &&
                  MUtil.compare(z, "<=", System.Math.Max(P1, P2)))
              {
                // is between these nodes therefore it is a good seg
                // separate python solution is: gsnd geoelem list ;comp 0 list
                bRes = true;
                // The first segment of a panel whose cirxLine result is anything except CIRX0A or
                // CIRX0B ends the search. Later segments of that panel are not looked at.
                switch (pCrossSeg.cirxLine(MEnumLineDirection.Horizontal, z, ref iPnt, ref iPntWas))
                {
                  case MEnumIntersect.CIRX0A:
                  case MEnumIntersect.CIRX0B:
                    break;
                  default:
                    y = iPnt.Y;
                    panelFound = pCrossPanel;
                    ppSeg = pCrossSeg;
                    break;
                }
              }
            }
            ii++;
            segmIter++;
          }
        }
        else
        {
          // still waiting for pLastPanel
          if (pCrossPanel == pLastPanel)
          {
            bExitLoops = true;
          }
        }
        itm++;
        topomIter++;
      }
      if (panelFound == null)
      {
        bRes = false;
      }
      return bRes;
    }

    /// <summary>
    /// find pointer to any straight pCrossSeg intersecting with Pos
    /// </summary>
    /// <param name="pos">The pos</param>
    /// <param name="height">The height</param>
    /// <param name="dir">The dir</param>
    /// <param name="panelFound">The panel found</param>
    /// <param name="ppSeg">The pp seg</param>
    /// <returns>The </returns>
    public bool FindAnyPanelAtPosAndHeight(double pos, double height, MEnumLineDirection dir , ref MPanel panelFound , ref MSegment ppSeg)
    {
      // Finds the next segment crossing line pos in direction dir whose crossing lies within 1 of
      // height. It resumes after panelFound like the other Find methods. Unlike them, it does not
      // filter on level-1 position.
      bool bRes = false;
      int itm;
      int elements;
      int ii;
      int size;
      bool bExitLoops = false;
      double P1;
      double P2;
      MPanel pCrossPanel;
      MPanel pLastPanel;
      MSegment pCrossSeg;
      MNode pCrossNode1;
      MNode pCrossNode2;
      MPoint iPnt = new MPoint();
      MPoint iPntWas = new MPoint();
      double tpos = 0.0;

      pLastPanel = panelFound;
      panelFound = null;
      ppSeg = null;
      if (pLastPanel == null)
      {
        // if pLastPanel is not being used or cleared
        bExitLoops = true;
      }

      elements = _panels.GetItemsInContainer();

      MContainerIterator<MPanel> topomIter = _panels.InitIterator();
      itm = 1;
      while ((itm <= elements) && (panelFound == null))
      {
        pCrossPanel = topomIter.Current();
        if (bExitLoops)
        {
          MContainerIterator<MSegment> segmIter = pCrossPanel.Segments.InitIterator();
          size = pCrossPanel.Segments.GetItemsInContainer();
          ii = 0;
          while ((ii < size) && (panelFound == null))
          {
            // any other sides??
            pCrossSeg = segmIter.Current();

            pCrossNode1 = pCrossSeg.StartNode;
            pCrossNode2 = pCrossSeg.EndNode;

            // The range check uses Y for a vertical line and Z otherwise. A direction other than
            // Horizontal or Vertical uses Z for the check and iPnt.Z for the position.
            if (dir == MEnumLineDirection.Vertical)
            {
              P1 = pCrossNode1.Y;
              P2 = pCrossNode2.Y;
            }
            else
            {
              P1 = pCrossNode1.Z;
              P2 = pCrossNode2.Z;
            }

            if (MUtil.compare(pos, ">=", System.Math.Min(P1, P2)) &&
                MUtil.compare(pos, "<=", System.Math.Max(P1, P2)))
            {
              switch (pCrossSeg.cirxLine(dir, pos, ref iPnt, ref iPntWas))
              {
                case MEnumIntersect.CIRX0A:
                case MEnumIntersect.CIRX0B:
                  break;
                default:
                  if (dir == MEnumLineDirection.Horizontal)
                  {
                    tpos = iPnt.Y;
                  }
                  else
                  {
                    tpos = iPnt.Z;
                  }

                  // 1 mm from hight thresholf is accepted
                  if (tpos < height + 1.0 && tpos > height - 1.0)
                  {
                    panelFound = pCrossPanel;
                    ppSeg = pCrossSeg;
                    bRes = true;
                  }
                  break;
              }
            }
            ii++;
            segmIter++;
          }
        }
        else
        {
          // still waiting for pLastPanel
          if (pCrossPanel == pLastPanel)
          {
            bExitLoops = true;
          }
        }
        itm++;
        topomIter++;
      }
      if (panelFound == null)
      {
        bRes = false;
      }
      return bRes;
    }

    /// <summary>
    /// Finding a existing segment containing the values given in inputs
    /// </summary>
    /// <param name="startNodeP">The start node p</param>
    /// <param name="endNodeP">The end node p</param>
    /// <param name="frm">The frm</param>
    /// <param name="rad">The rad</param>
    /// <param name="dir">The dir</param>
    /// <returns>The </returns>
    public MSegment FindSegmentByGeometryAttribs(MNode startNodeP, MNode endNodeP, MEnumForm frm, double rad, MEnumRotationDirection dir)
    {
      // Returns the first segment whose end nodes lie at the given nodes (same_val distance 0)
      // with the same form. Circular segments must also match radius and rotation direction.
      // Returns null when there is no match.
      MSegment tSeg = null;
      int itm;
      int elements;
      int ii;
      int size;
      MPanel pCrossPanel;
      MSegment pCrossSeg;

      MPanel pPanelFound = null;
      itm = 1;
      elements = _panels.GetItemsInContainer();
      MContainerIterator<MPanel> topomIter = _panels.InitIterator();
      while ((itm <= elements) && (pPanelFound == null))
      {
        pCrossPanel = topomIter.Current();

        MContainerIterator<MSegment> segmIter = pCrossPanel.Segments.InitIterator();
        size = pCrossPanel.Segments.GetItemsInContainer();
        ii = 0;
        while ((ii < size) && (pPanelFound == null))
        {
          pCrossSeg = segmIter.Current();
          // Direction counts: a segment stored from end to start does not match.
          if (MUtil.same_val(pCrossSeg.StartNode.Distance(startNodeP), 0.0) &&
              MUtil.same_val(pCrossSeg.EndNode.Distance(endNodeP), 0.0) &&
              (frm == pCrossSeg.Form))
          {
            if (frm == MEnumForm.Circular)
            {
              if ((dir == pCrossSeg.RotationDirection) && MUtil.same_val(rad, pCrossSeg.Radius))
              {
                tSeg = pCrossSeg;
                pPanelFound = pCrossPanel;
              }
            }
            else
            {
              tSeg = pCrossSeg;
              pPanelFound = pCrossPanel;
            }
          }
          ii++;
          segmIter++;
        }
        itm++;
        topomIter++;
      }
      return tSeg;
    }

    /// <summary>
    /// Setting the hatchSideData
    /// </summary>
    /// <param name="pHatchSideTop">The p hatch side top</param>
    /// <param name="pDeckAtHatchSide">The p deck at hatch side</param>
    /// <returns>The </returns>
    public int setHatchSideData(ref  MPoint pHatchSideTop, ref MPoint pDeckAtHatchSide)
    {
      // The return value is 0 for no data, 1 when only a deck point off centre was found, and 2
      // when a hatch side top was found.
      int Hmax = 0;
      pHatchSideTop = new MPoint();
      pDeckAtHatchSide = new MPoint();

      MNode node1;
      MNode node2;
      MNode highestInPanel;

      MContainerIterator<MPanel> topomIterator1 = _panels.InitIterator();
      int panelsCount = _panels.GetItemsInContainer();

      for (int i = 0; i < panelsCount; i++)
      {
        MPanel thisPnl = topomIterator1.Current();
        MContainerIterator<MSegment> segIt = thisPnl.Segments.InitIterator();
        int cnt = thisPnl.Segments.GetItemsInContainer();
        for (int j = 0; j < cnt; j++)
        {
          MSegment thisSeg = segIt.Current();
          // Only segments without a level-2 position are looked at.
          if (thisSeg.Level2Position == MEnumLevel2.Undefined)
          {
            MEnumLevel1 type = thisSeg.Level1Position;
            if ((type == MEnumLevel1.deck) ||
                (type == MEnumLevel1.decklongbhd) ||
                (type == MEnumLevel1.outboardlongbhd) ||
                (type == MEnumLevel1.hwside) ||
                (type == MEnumLevel1.outersidelongbhd_2) ||
                (type == MEnumLevel1.dwtank))
            {
              //candidate for deck at hatch side
              node1 = thisSeg.StartNode;
              node2 = thisSeg.EndNode;
              //look for highest
              //start with start node
              if (node1.Z > pDeckAtHatchSide.Z + MConst.TOLERANCE)
              {
                pDeckAtHatchSide.SetCoordinates(node1);
              }
              else
              {
                // The 0.1 band is wider than TOLERANCE, so a node just a little lower can replace
                // the point and lower its Z.
                if (node1.Z > pDeckAtHatchSide.Z - 0.1)              //To handle decks at the same height
                {
                  if (node1.Y < pDeckAtHatchSide.Y)
                  {
                    pDeckAtHatchSide.SetCoordinates(node1);
                  }
                }
              }

              //and end node
              if (node2.Z > pDeckAtHatchSide.Z + MConst.TOLERANCE)
              {
                pDeckAtHatchSide.SetCoordinates(node2);
              }
              else
              {
                if (node2.Z > pDeckAtHatchSide.Z - 0.1)              //To handle decks at the same height
                {
                  if (node2.Y < pDeckAtHatchSide.Y)
                  {
                    pDeckAtHatchSide.SetCoordinates(node2);
                  }
                }
              }
            }
            else if (type == MEnumLevel1.outersidelongbhd_1)
            {
              //candidate for hatch side top
              node1 = thisSeg.StartNode;
              node2 = thisSeg.EndNode;

              // Only the start node is looked at. A new point wins when it is higher or clearly
              // nearer the centreline.
              highestInPanel = node1;

              // look for highest point on the beam
              if (System.Math.Abs(pHatchSideTop.Y) < MConst.TOLERANCE)
              {
                pHatchSideTop.SetCoordinates(highestInPanel);
                Hmax = 2;
              }
              else if ((highestInPanel.Z > pHatchSideTop.Z + MConst.TOLERANCE) ||
                       (System.Math.Abs(highestInPanel.Y) < System.Math.Abs(pHatchSideTop.Y) - MConst.TOLERANCE))
              {
                pHatchSideTop.SetCoordinates(highestInPanel);
                Hmax = 2;
              }
            }
          }
          segIt++;
        }

        topomIterator1++;
      }

      // Deck points with y <= TOLERANCE, including the unset origin, do not raise the result to 1.
      if (pDeckAtHatchSide.Y > MConst.TOLERANCE)
      {
        //a difference is measured
        Hmax = System.Math.Max(Hmax, 1);
      }

      return Hmax;
    }

    public void RegenEPPsAndLCPs()
    {
    }
  }
}
