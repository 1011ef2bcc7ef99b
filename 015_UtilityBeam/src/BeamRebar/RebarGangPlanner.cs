/*
 * Sorts rebar group views by rebar type into top, side, haunch and bottom lists, plus a list of
 * ring views, and turns them into drawing entity lists. The bound constructor sets the shared
 * VerClass.SpanLength and VerClass.RooDrawEy, which later drive the vertical layout. Views added
 * through AddGroupView are dropped if already present and are otherwise merged by RowIndex, while
 * AddGroupViews gives each view its own group. GetGangEntities returns the views as stored,
 * whereas GetRingEntities moves every view downward along -Y through SetOriginXY before returning
 * it with its sub-entities and the rings, using the static offset as a running position.
 */
using System;
using System.Collections.Generic;
using UtilityBeam;

namespace BeamRebar
{
    class RebarGangPlanner
    {
        /// <summary>
        /// Holds all added views; both constructors create it, so it is never null after
        /// construction.
        /// </summary>
        private RebarGroupStore store;

        /// <summary>
        /// Static, so it is shared by every instance. CollectRingEntities resets it and
        /// RebarGroup.OffsetViews advances it, making it the running downward position of the next
        /// layer.
        /// </summary>
        private static double offset ;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal RebarGangPlanner()
        {
            store = null ;
            store = new RebarGroupStore() ;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="bound">作図範囲</param>
        internal RebarGangPlanner( RooBound2d bound )
        {
            store = null ;
            store = new RebarGroupStore() ;

            // Uses the drawing bound's width and height, with Math.Abs so reversed min/max still
            // give a positive size, and 1200 for both when the bound is in error. The
            // parameterless constructor leaves these shared values as they were.
            VerClass.SpanLength = bound.IsError ? 1200.0 : Math.Abs( bound.MaxX - bound.MinX ) ;
            VerClass.RooDrawEy = bound.IsError ? 1200.0 : Math.Abs( bound.MaxY - bound.MinY ) ;
        }

        /// <summary>
        /// 配筋ビュークラスを追加する
        /// </summary>
        internal void AddGroupView( RooGangJinGroupView view )
        {
            // The view is skipped when it matches one already stored, otherwise it joins a group
            // with the same RowIndex or starts a new group.
            store.AddGroupUnique( view ) ;
        }

        /// <summary>
        /// リング筋を追加する
        /// </summary>
        internal void AddRingView( RooRingJinView ring )
        {
            store.AddRing( ring ) ;
        }

        /// <summary>
        /// ギャングバーを作図する
        /// </summary>
        /// <returns>作図エンティティ列</returns>
        internal List<Snow.Entity> GetGangEntities()
        {
            return store.CollectGangEntities() ;
        }

        /// <summary>
        /// リング筋・重ね継ぎ手を作図する
        /// </summary>
        internal List<Snow.Entity> GetRingEntities()
        {
            return store.CollectRingEntities() ;
        }

        /// <summary>
        /// ギャングバーをそれぞれ別シートとして追加する
        /// </summary>
        /// <param name="Data">追加対象</param>
        internal void AddGroupViews( List<RooGangJinGroupView> Data )
        {
            // Unlike AddGroupView, there is no duplicate check or RowIndex merging here, so every
            // view becomes a one-view group.
            Data.ForEach( view => store.AppendGroup( view ) ) ;

            return ;
        }

        private class RebarGroupStore
        {
            /// <summary>
            /// Each list stays null until GetGroupList or AddRing first needs it; the Collect
            /// methods treat null as having no entries.
            /// </summary>
            private List<RebarGroup> topGroups ;
            private List<RebarGroup> sideGroups ;
            private List<RebarGroup> haunchGroups ;
            private List<RebarGroup> bottomGroups ;
            private List<RooRingJinView> rings ;

            /// <summary>
            /// ギャングバーの格納シートリストを返す
            /// </summary>
            /// <param name="type">筋種別</param>
            /// <returns>ギャングバー格納シートリスト</returns>
            private List<RebarGroup> GetGroupList( BeamGangJinType type )
            {
                List<RebarGroup> groups = null ;

                // For any type not listed here the method returns null, so AppendGroup and
                // AddGroupUnique need a view whose rebarType is one of these.
                switch( type )
                {
                    // 架立筋 and 上部筋 share the top list, so both are grouped and laid out together.
                    case BeamGangJinType.架立筋 : 
                    case BeamGangJinType.上部筋 : 
                        if( topGroups == null )
                            topGroups = new List<RebarGroup>() ;
                        groups = topGroups ;
                        break ;

                    case BeamGangJinType.左腰筋 : 
                    case BeamGangJinType.右腰筋 : 
                        if( sideGroups == null )
                            sideGroups = new List<RebarGroup>() ;
                        groups = sideGroups ;
                        break ;

                    case BeamGangJinType.上加腋筋 : 
                    case BeamGangJinType.下加腋筋 : 
                    case BeamGangJinType.垂直加腋筋 : 
                        if( haunchGroups == null )
                            haunchGroups = new List<RebarGroup>() ;
                        groups = haunchGroups ;
                        break ;

                    case BeamGangJinType.下部筋 : 
                        if( bottomGroups == null )
                            bottomGroups = new List<RebarGroup>() ;
                        groups = bottomGroups ;
                        break ;
                }

                return groups ;
            }

            /// <summary>
            /// リング筋を追加する
            /// </summary>
            internal void AddRing( RooRingJinView ring )
            {
                // A null ring is ignored rather than stored.
                if( ring == null )
                    return ;

                if( rings == null )
                    rings = new List<RooRingJinView>() ;
                rings.Add( ring ) ;
            }

            /// <summary>
            /// ギャングバーシートを追加する
            /// </summary>
            internal void AppendGroup( RooGangJinGroupView view )
            {
                List<RebarGroup> groups ;
                
                groups = GetGroupList( view.rebarType ) ;
                groups.Add( new RebarGroup( view ) ) ;
            }

            /// <summary>
            /// 重複しないギャングバーをシートに追加する
            /// </summary>
            internal void AddGroupUnique( RooGangJinGroupView view )
            {
                List<RebarGroup> groups ;

                groups = GetGroupList( view.rebarType ) ;
                // First pass: if any view of the same type list is IsSameAs the new one (with the
                // true flag), the new view is discarded entirely.
                foreach( var group in groups )
                {
                    foreach( var existing in group.Views )
                    {
                        if( existing.IsSameAs( view, true ) )
                            return ;
                    }
                }

                // Second pass: the first group that accepts the view by RowIndex takes it. For
                // example, with groups of RowIndex 1 and 2, a view with RowIndex 2 joins the
                // second group; a view with RowIndex 3 falls through and starts a new group.
                foreach( var group in groups )
                {
                    if( group.TryAddToGroup( view ) )
                        return ;
                }

                groups.Add( new RebarGroup( view ) ) ;

                return ;
            }

            /// <summary>
            /// ギャングバーを作図する
            /// </summary>
            internal List<Snow.Entity> CollectGangEntities()
            {
                var calcEnts = new List<Snow.Entity>() ;
                Action<List<RebarGroup>> EntAdd = DataList =>
                                    {
                                        foreach( var group in DataList )
                                        {
                                            calcEnts.AddRange( group.Views ) ;
                                        }
                                    };

                // Output order is top, haunch, side, bottom, the same order CollectRingEntities
                // lays them out in.
                if( topGroups  != null ) EntAdd( topGroups  ) ;
                if( haunchGroups  != null ) EntAdd( haunchGroups  ) ;
                if( sideGroups  != null ) EntAdd( sideGroups  ) ;

                if( bottomGroups  != null ) EntAdd( bottomGroups  ) ;

                return calcEnts ;
            }

            /// <summary>
            /// 重ね継ぎ手・リング筋を作図する
            /// </summary>
            internal List<Snow.Entity> CollectRingEntities()
            {
                var MoveVec = new Grand.Vector3d( 0.0, -1.0, 0.0 ) ;
                var calcEnts = new List<Snow.Entity>() ;

                // Rings and groups are placed below the main drawing. For example, with SpanLength
                // 6000 and RooDrawEy 1200, baseLength is 7200 and the first layer starts at offset
                // 9200.
                double baseLength = VerClass.RooDrawEy + VerClass.SpanLength ;
                offset = baseLength + 2000.0 ;

                Action<List<RebarGroup>,double> JoinAdd = ( DataList, gValue ) =>
                                    {
                                        foreach( var group in DataList )
                                        {
                                            // OffsetViews positions this group's layers and adds
                                            // 300 to offset per layer; the group gap gValue is
                                            // added only afterwards, so it separates this group
                                            // from the next one.
                                            group.OffsetViews( MoveVec ) ;

                                            offset += gValue ;
                                            calcEnts.AddRange( group.Views ) ;
                                            calcEnts.AddRange( group.CollectEntities() ) ;
                                        }
                                    } ;

                if( topGroups  != null ) JoinAdd( topGroups , VerClass.SpanLength ) ;
                if( haunchGroups  != null ) JoinAdd( haunchGroups , VerClass.SpanLength ) ;
                // Side groups are separated by a fixed 300 instead of SpanLength.
                if( sideGroups  != null ) JoinAdd( sideGroups , 300.0 ) ;
                if( bottomGroups  != null ) JoinAdd( bottomGroups , VerClass.SpanLength ) ;

                // リング筋の追加
                if( rings != null )
                {
                    foreach( var ring in rings )
                    {
                        // Every ring gets the same point, at y = -(baseLength + offset), so
                        // baseLength is counted once more on top of the final offset. In the
                        // example, after one top group with two layers offset is 9200 + 600 + 6000
                        // = 15800, giving rings a y of -23000.
                        ring.MovePoint = new Grand.Point3d() + MoveVec * ( baseLength + offset ) ;
                        calcEnts.Add( ring ) ;
                    }
                }


                return calcEnts ;
            }
        }
        private class RebarGroup
        {
            internal List<RooGangJinGroupView> Views ;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            internal RebarGroup() 
            {
                Views = new List<RooGangJinGroupView>() ;
            }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            internal RebarGroup( RooGangJinGroupView view ) 
            {
                Views = new List<RooGangJinGroupView>() ;
                Views.Add( view ) ;
            }

            /// <summary>
            /// ギャングバーをシートに追加する
            /// </summary>
            internal bool TryAddToGroup( RooGangJinGroupView view )
            {
                int count = Views.Count ;

                // An empty group accepts any view; otherwise the view must have the same RowIndex
                // as the group's first view.
                if( count == 0 || ( count > 0 && Views[0].RowIndex == view.RowIndex ) )
                {
                    Views.Add( view ) ;
                    return true ;
                }

                return false ;
            }

            /// <summary>
            /// ギャングバー群を重ね継ぎ手間隔を考慮して調整する
            /// </summary>
            /// <param name="direction">移動方向</param>
            internal void OffsetViews( Grand.Vector3d direction )
            {
                List<RebarGroup> layers ;

                // The views are split into layers by first fit: each view goes into the first
                // layer where it overlaps no view, or starts a new layer. The layers are temporary
                // groups that hold the same view objects, so moving them moves this group's views.
                layers = new List<RebarGroup>() ;
                foreach( var view in Views )
                {
                    bool isNewLayer ;

                    isNewLayer = true ;
                    foreach( var layer in layers )
                    {
                        if( layer.TryAddNonOverlapping( view ) )
                        {
                            isNewLayer = false ;
                            break ;
                        }
                    }

                    if( isNewLayer )
                        layers.Add( new RebarGroup( view ) ) ;
                }

                foreach( var layer in layers )
                {
                    // Each view in the layer gets the vector (0, -offset, 0). With offset at 9200
                    // and two layers, the first layer gets -9200 and the second gets -9500.
                    layer.Views.ForEach( F => F.SetOriginXY( direction * offset ) ) ;

                    // Same static field as the offset used above, so each layer ends 300 units
                    // below the one before it.
                    RebarGangPlanner.offset += 300.0 ;
                }

                return ;
            }

            /// <summary>
            /// ギャングバー群を重ね間隔を考慮して配置する
            /// </summary>
            private bool TryAddNonOverlapping( RooGangJinGroupView view )
            {
                // A single overlap with any view in this layer rejects the view, leaving the
                // caller to try the next layer.
                foreach( var existing in Views )
                {
                    if( existing.OverlapsWith( view ) )
                        return false ;
                }

                Views.Add( view ) ;
                return true ;
            }

            /// <summary>
            /// 重ね継ぎ手図形を作図する
            /// </summary>
            internal List<Snow.Entity> CollectEntities()
            {
                var ents = new List<Snow.Entity>() ;
                // Gathers the lap-joint entities that CreateSubEntities produces for each view in
                // this group.
                Views.ForEach( F => ents.AddRange( F.CreateSubEntities() ) ) ;

                return ents ;
            }
        }
    }
}
