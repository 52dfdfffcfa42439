CREATE TABLE IF NOT EXISTS 药品备案表 (ID INTEGER PRIMARY KEY, AK090, 目录编号, 目录名称, 目录剂型, 通用名称, 商品名称, 剂型, 药品生产企业名称,
    药品适应症, 药品用法用量, 药品申报企业名称, 申报人姓名, 申报人联系电话, 申报时间, 市医保中心经办人姓名, 市医保中心经办人联系方式, 接收时间,
    备案生效时间, 导出报盘标志, 导出报盘时间);
CREATE TABLE IF NOT EXISTS 药品基本信息表 (ID INTEGER PRIMARY KEY, 所属表ID, 所属表类型, 药品批准文号, 规格, 包材, 装量, 发改委定价, 单位, 中标价,
    中标零售价, UNIQUE (所属表ID, 所属表类型, 药品批准文号));
