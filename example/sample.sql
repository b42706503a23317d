-- A few rows so that every section of the home page shows something: user u1 in group g1.
insert into ewpi_userprofile values ('u1', 'Peter', 'Chan', '陳大文', '陈大文');
insert into ewpi_product_usergroup values ('g1', 'company'), ('g1', 'company_co'), ('g1', 'industry'), ('g1', 'fixincome'), ('g1', 'monthly'), ('g1', 'ms_rpt'), ('g1', 'daily');
insert into ewpi_document values
 ('D1', 'Harbour Holdings: interim results beat expectations on stronger rental income|港灣控股：中期業績勝預期', 'English|英文|英文', datetime('now','localtime','-1 months'), 'company', 'Y', 'N', 'E'),
 ('D2', 'Harbour Holdings interim results|港灣控股：中期業績勝預期，租金收入上升帶動盈利增長，維持買入評級', 'Chinese|中文|中文', datetime('now','localtime','-1 months'), 'company_co', 'Y', 'N', 'C'),
 ('D3', 'Morning Brief|晨早快訊', 'English|英文|英文', datetime('now','localtime','-1 days'), 'daily', 'Y', 'Y', 'E'),
 ('D4', 'Morning Brief|晨早快訊', 'Chinese|中文|中文', datetime('now','localtime','-1 days'), 'daily', 'Y', 'Y', 'C'),
 ('D5', 'Property sector outlook|地產業展望', 'English|英文|英文', datetime('now','localtime','-2 months'), 'industry', 'Y', 'N', 'E'),
 ('D6', 'Property sector outlook|地產業展望', 'Chinese|中文|中文', datetime('now','localtime','-2 months'), 'industry', 'Y', 'N', 'C'),
 ('D7', 'Asian bond weekly|亞洲債券周報', 'English|英文|英文', datetime('now','localtime','-7 days'), 'fixincome', 'Y', 'N', 'E'),
 ('D8', 'Asian bond weekly|亞洲債券周報', 'Chinese|中文|中文', datetime('now','localtime','-7 days'), 'fixincome', 'Y', 'N', 'C'),
 ('D9', 'Monthly strategy|每月策略', 'English|英文|英文', datetime('now','localtime','-14 days'), 'monthly', 'Y', 'N', 'E'),
 ('D10', 'Macro strategy|宏觀策略', 'Chinese|中文|中文', datetime('now','localtime','-14 days'), 'ms_rpt', 'Y', 'N', 'C');
insert into ewpi_homelink values
 ('L1', 'LEFT', 'Y', 1, 'rt1', 'rt1tc', 'rt1sc', 'http://localhost/exchange', 'http://localhost/exchange/tc', 'http://localhost/exchange/sc'),
 ('L2', 'Upper-Right', 'Y', 1, 'rt2', 'rt2tc', 'rt2sc', '', '', ''),
 ('L3', 'Lower-Right', 'Y', 1, 'rt3', 'rt3tc', 'rt3sc', 'http://localhost/market', 'http://localhost/market/tc', 'http://localhost/market/sc');
insert into _en_richtext values
 ('rt1', '<P>Stock Exchange</P>'), ('rt1tc', '<P>聯合交易所</P>'), ('rt1sc', '<P>联合交易所</P>'),
 ('rt2', '<P>Portal upgraded this weekend</P>'), ('rt2tc', '<P>本周末系統升級</P>'), ('rt2sc', '<P>本周末系统升级</P>'),
 ('rt3', '<P>Market data</P>'), ('rt3tc', '<P>市場數據</P>'), ('rt3sc', '<P>市场数据</P>');
insert into _en_application values ('A1', 'Non Tradable Share Reform');
insert into _en_translation values
 ('home', 'more', 'TC', '更多'), ('home', 'more', 'SC', '更多'),
 ('home', 'Latest Company Reports', 'TC', '最新公司報告'), ('home', 'Latest Company Reports', 'SC', '最新公司报告'),
 ('search', 'view', 'TC', '瀏覽'), ('search', 'view', 'SC', '浏览'),
 ('search', 'download', 'TC', '下載'), ('search', 'download', 'SC', '下载');
